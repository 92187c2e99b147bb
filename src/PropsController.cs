/*
 * Pools hurdles and gems and lays them out along a patch. The constructor instantiates 50 hurdles
 * plus 50 gems for each gem icon, and keeps idle gems by 1-based gem id. AssignProps walks up, or
 * down in inverse mode, from patchPropYPosition in random steps, placing a hurdle or an
 * alternating gem at each step; some props slide from side to side. Placed props are listed per
 * patch, and UnAssignProps returns them to the pools. patchPropYPosition carries the start height
 * from one AssignProps or SetPropInitialYPosition call to the next.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class PropsController
{
    /// <summary>
    /// Idle gems keyed by 1-based gem id; the active gem and hurdle dictionaries are keyed by patch
    /// value plus 1.
    /// </summary>
    Dictionary<int , List<GemRefs>> inActiveGems;
    Dictionary<int , List<GemRefs>> activeGems;
    Dictionary<int , List<GameObject>> activeHurdles;

    /// <summary>
    /// Idle hurdles, taken from the front and returned at the end.
    /// </summary>
    List<GameObject> inActiveHurdles;

    int poolSize;
    Transform propsContainer;
    PathRefs pathRefs;

    /// <summary>
    /// Local y of the next patch's first prop; set by SetPropInitialYPosition and at the end of
    /// AssignProps.
    /// </summary>
    float patchPropYPosition = +100;
    /// <summary>
    /// Half of aspect ratio × 640; placement stops once a step reaches this height.
    /// </summary>
    float patchMaxYValue;

    int HurdleOccuranceProbability;
    int specialGemOccuranceProbability;

    float minYPropsDistance;
    float maxYPropsDistance;

    float minXPropsPosition;
    float maxXPropsPosition;

    float minPropMovementSpeed;
    float maxPropMovementSpeed;

    float minGemSize;
    float maxGemSize;

    Vector3 leftMovementOffset;
    Vector3 rightMovementOffset;



    public PropsController (PathRefs refs)
    {
        pathRefs = refs;
        propsContainer = pathRefs.propsContainer;
        Initialize ();
    }
    private void Initialize ()
    {
        PopulateData ();
        InitializeLists ();
        CreateHurdlesPool ();
        CreateGemsPool ();

    }

    private void PopulateData ()
    {
        // Each hurdle pool and each per-gem pool gets 50 objects, and the pools are never grown.
        poolSize = 50;
        minXPropsPosition = -230;
        maxXPropsPosition = 230;
        // Percent chances out of 100: 10 for a hurdle and 5 for a special gem.
        HurdleOccuranceProbability = 10;
        specialGemOccuranceProbability = 5;
        float aspectFactor = Utility.DeviceAspectRatio() * 640f;
        patchMaxYValue = aspectFactor * 0.5f;
        minYPropsDistance = 80;
        maxYPropsDistance = 220;
        minPropMovementSpeed = 1f;
        maxPropMovementSpeed = 3f;
        // Offsets of +460 and -460, so a prop starting at -230 slides to 230 and one starting at
        // 230 slides to -230.
        leftMovementOffset = new Vector3 (minXPropsPosition * -2, 0, 0);
        rightMovementOffset = new Vector3 (maxXPropsPosition * -2, 0, 0);
        minGemSize = 1;
        maxGemSize = 0.8f;

    }


    private void InitializeLists ()
    {
        inActiveGems = new Dictionary<int, List<GemRefs>>();
        activeGems = new Dictionary<int, List<GemRefs>>();

        activeHurdles = new Dictionary<int, List<GameObject>>();
        inActiveHurdles = new List<GameObject>();
    }

    private void CreateHurdlesPool ()
    {

        for (int i = 0; i < poolSize ; i++)
        {
            GameObject go = GameObject.Instantiate (pathRefs.hurdlePrefab , propsContainer);
            inActiveHurdles.Add (go);
        }

    }

    private void CreateGemsPool ()
    {

        // One list per gem icon with ids counted from 1, so id n uses icon n-1.
        for (int i = 0 ; i < UIIconsData.Instance.GemsIcons.Length; i++)
        {
            List<GemRefs> gems = new List<GemRefs>();
            for (int j = 0; j < poolSize ; j++)
            {
                GameObject go = GameObject.Instantiate (pathRefs.gemsPrefab , propsContainer);
                GemRefs refs = go.GetComponent<GemRefs>();
                refs.gemID = i+1;
                go.name = refs.gemID.ToString();
                gems.Add (refs);
            }
            inActiveGems.Add (i+1 , gems);
        }
    }
    private List<GameObject> GetHurdlePatchList (PatchID patch)
    {
        int id = (int) patch;
        // Patch values are shifted by 1 for the key, so patch 0 uses key 1; a missing list is
        // created on first use.
        id++;
        if (!activeHurdles.ContainsKey (id))
        {
            List<GameObject> hurdles = new List<GameObject>();
            activeHurdles.Add (id , hurdles);
        }

        return activeHurdles[id];
    }
    private List<GemRefs> GetActiveGemsList (PatchID patch)
    {
        int id = (int) patch;
        // Uses the same +1 key and lazy creation as the hurdle lists.
        id++;

        if (!activeGems.ContainsKey (id))
        {
            List<GemRefs> gems = new List<GemRefs>();
            activeGems.Add (id , gems);
        }

        return activeGems[id];
    }

    public void AssignProps (PatchID patch , Transform container , GemModel currentGemModel , GemModel nextGemModel , Color regionColor , bool isInverseMode = false)
    {

        float yPos = patchPropYPosition;
        // Inverse mode flips both the step direction and the stopping height.
        float flipFactor = isInverseMode ? -1 : 1;
        float maxYValue = patchMaxYValue * flipFactor;
        bool toAssignCurrentGem = false;
        while (true)
        {

            // Each prop is placed at the height before its step, so the first prop lands at the
            // stored start.
            float currentYPos = yPos;

            float offsetDistance = Random.Range (minYPropsDistance , maxYPropsDistance);

            // Example: start 100, limit 480 and steps of 150 place props at 100 and 250; the step
            // to 550 crosses the limit and ends the loop.
            yPos += offsetDistance * flipFactor;

            if (isInverseMode && yPos <= maxYValue)
            {
                break;
            }
            else if (!isInverseMode && yPos >= maxYValue)
            {
                break;
            }

            // About 10% of steps get a hurdle and the rest get a gem.
            bool HurdleProp = SelectRandomProp ();
            GameObject go;

            if (HurdleProp)
            {
                go = GetHurdle ();
                AddActiveHurdle (go , patch);
            }
            else
            {

                // Gems alternate, starting with nextGemModel because the flag starts false;
                // hurdles do not change whose turn it is.
                GemModel gemToAssign = toAssignCurrentGem ? currentGemModel : nextGemModel;
                // Pulls from that id's pool; an empty pool makes the list index throw.
                GemRefs gemRefs = GetGem (gemToAssign.gemId);
                toAssignCurrentGem = !toAssignCurrentGem;
                gemRefs.gemBase.color = regionColor;
                gemRefs.gemContainer.SetActive (true);
                go = gemRefs.gameObject;

                bool isSpecial = CheckForSpecialGem ();
                gemRefs.valueMultiplier = isSpecial ? GameConstants.SpecialGemValueMultiplier : 1;

                // Special gems use a fixed scale; other gems get a random scale between 0.8 and 1.
                gemRefs.transform.localScale = isSpecial ? Vector3.one * GameConstants.SpecialGemSizeMultiplier : Vector3.one * Random.Range (minGemSize , maxGemSize);
                gemRefs.specialGemGlow.SetActive (isSpecial);
                gemRefs.gemImage.sprite = isSpecial ? UIIconsData.Instance.specialGem : UIIconsData.Instance.GemsIcons[gemRefs.gemID - 1];
                gemRefs.gemGlow.color = isSpecial ? UIIconsData.Instance.specialGemGlowColor : UIIconsData.Instance.GemIconGlowColor[gemRefs.gemID - 1];
                gemRefs.gemImage.SetNativeSize ();
                if (isSpecial)
                {
                    gemRefs.specialGemGlow.transform.DORotate (Vector3.forward * 270 , 2 , RotateMode.Fast).SetLoops (-1 , LoopType.Incremental).SetEase (Ease.Linear).Play ();

                }
                AddActiveGem (gemRefs , patch);
            }

            bool isMoveAble = IsMoveAbleProp ();

            if (isMoveAble)
            {
                // Moving props start at either edge and loop back and forth across the full ±230
                // width in 1 to 3 s.
                float startPos = Random.Range (0 , 2) == 0 ? minXPropsPosition : maxXPropsPosition;
                go.transform.SetParent (container);
                go.transform.localPosition = new Vector3 (startPos , currentYPos , 0);
                float speed = Random.Range (minPropMovementSpeed , maxPropMovementSpeed);
                Vector3 offset = startPos > 0 ? rightMovementOffset : leftMovementOffset;
                Vector3 moveToPos = go.transform.localPosition + offset;
                go.transform.DOLocalMove (moveToPos , speed)
                    .SetLoops (-1 , LoopType.Yoyo)
                    .SetEase (Ease.InOutSine);

            }
            else
            {
                // Static props get any x within the same ±230 range.
                float startPos = Random.Range (minXPropsPosition , maxXPropsPosition);
                go.transform.SetParent (container);
                go.transform.localPosition = new Vector3 (startPos , currentYPos , 0);
            }

            go.SetActive (true);



        }

        // The next start mirrors the limit and moves 80 to 159 back toward the centre (the int
        // Random.Range excludes 160); e.g. a limit of 480 and a roll of 100 give -380.
        yPos = maxYValue * (-1);
        int randomPos = Random.Range (80 , 160);
        randomPos = isInverseMode ? randomPos : -randomPos;
        yPos -= randomPos;
        patchPropYPosition = yPos;
    }

    GameObject GetHurdle ()
    {
        // Takes the front hurdle; an empty pool makes this index throw.
        GameObject go = inActiveHurdles[0];
        inActiveHurdles.RemoveAt (0);

        return go;
    }

    GemRefs GetGem (int gemId)
    {
        GemRefs gem = inActiveGems[gemId][0];
        inActiveGems[gemId].RemoveAt (0);
        return gem;
    }

    private bool SelectRandomProp ()
    {
        // Random.Range(0, 100) yields 0 to 99, so values under 10 give a 10% chance.
        return Random.Range (0 , 100) < HurdleOccuranceProbability;
    }

    private bool CheckForSpecialGem ()
    {

        return Random.Range (0 , 100) < specialGemOccuranceProbability;
    }

    private bool IsMoveAbleProp ()
    {
        // Even odds: the int range yields 0 or 1.
        return Random.Range (0 , 2) == 0;
    }

    private void AddActiveHurdle (GameObject hurdle , PatchID patch)
    {
        GetHurdlePatchList(patch).Add (hurdle);
    }

    private void AddActiveGem (GemRefs gem , PatchID patch)
    {

        GetActiveGemsList (patch).Add (gem);
    }
    public void RegionChanged (Color regionColor)
    {
        // Fades the gem bases of patches 0 up to the active-gem dictionary's count toward the
        // region colour over 1 s.
        for (int i = 0 ; i < activeGems.Count ; i++)
        {
            List<GemRefs> gems = GetActiveGemsList ((PatchID) i);
            for (int j = 0 ; j < gems.Count ; j++)
            {
                gems[j].gemBase.DOColor (regionColor , 1f);

            }
        }
    }

    public void UnAssignProps (PatchID patch , float patchGap = 0f)
    {
        List<GemRefs> gemsToUnAssign = GetActiveGemsList (patch);
        // patchGap keeps a leading fraction: 10 gems with 0.3 give a start index of 3, so entries
        // 3 to 9 go back to the pool and 0 to 2 stay; a gap of 0 returns all.
        int startIndex = (int) (gemsToUnAssign.Count * patchGap);

        int endIndex = gemsToUnAssign.Count;

        for (int i = startIndex ; i < endIndex ; i++)
        {
            gemsToUnAssign[i].gameObject.SetActive (false);
            // Killing tweens stops the back-and-forth slide and the glow spin before pooling, and
            // reparenting detaches the gem from the patch.
            gemsToUnAssign[i].transform.DOKill ();
            gemsToUnAssign[i].specialGemGlow.transform.DOKill ();
            gemsToUnAssign[i].transform.SetParent (propsContainer);
            // Goes back to the pool for its own id, so GetGem can find it again.
            inActiveGems[gemsToUnAssign[i].gemID].Add (gemsToUnAssign[i]);
        }
        gemsToUnAssign.RemoveRange (startIndex , endIndex - startIndex);

        List<GameObject> hurdlesToUnAssign = GetHurdlePatchList(patch);
        // Hurdles apply the same fraction to their own list.
        startIndex = (int) (hurdlesToUnAssign.Count * patchGap);
        endIndex = hurdlesToUnAssign.Count;
        for (int i = startIndex ; i < endIndex ; i++)
        {
            hurdlesToUnAssign[i].SetActive (false);
            hurdlesToUnAssign[i].transform.SetParent (propsContainer);
            hurdlesToUnAssign[i].transform.DOKill ();
            inActiveHurdles.Add (hurdlesToUnAssign[i]);
        }
        hurdlesToUnAssign.RemoveRange (startIndex , endIndex - startIndex);
    }

    public void UnAssignAll ()
    {
        // Fully returns patches 0 to 2.
        for (int i = 0 ; i < 3 ; i++)
        {
            UnAssignProps ((PatchID) i);
        }
    }

    public void SetPropInitialYPosition (bool isInverseMode = false)
    {
        // Opposite sign to AssignProps: normal mode starts at the negative limit and inverse mode
        // at the positive one.
        float flipFactor = isInverseMode ? 1 : -1;
        float yPos = patchMaxYValue * flipFactor;
        patchPropYPosition = yPos;
        int randomPos = Random.Range (80 , 160);
        randomPos = isInverseMode ? randomPos : -randomPos;
        // Moves 80 to 159 toward the centre, the same rule AssignProps uses when it sets up the
        // next patch.
        patchPropYPosition -= randomPos;
    }


}
