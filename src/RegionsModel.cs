/*
 * One depth region: its id, background colour, and boundary depths for normal and onboarding play.
 */
using UnityEngine;
public class RegionsModel {
    public int regionId;
    public int depth;
    public Color bgColor;
    public int onBoardingDepth;
}
