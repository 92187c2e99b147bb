/*
 * Inspector-assigned parts of the reward dialog: header, value, description and button texts, the
 * double and single claim containers, the close button, and star images whose fill shows the
 * score.
 */
using UnityEngine;
using UnityEngine.UI;
public class RewardRefs : MonoBehaviour {
    public Text rewardHeaderText;
    public Text rewardValueText;
    public Text descText;
    public Text claimText;
    public Text doubleText;
    public Transform doubleRewardObj;
    public Transform dialogContainer;
    public Button closeButton;
    public GameObject doubleRewardContainer;
    public GameObject signleClaimContainer;
    public Text singleClaimText;
    public GameObject stars;
    public Image[] starImages;
}
