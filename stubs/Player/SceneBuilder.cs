// Stands in for the Unity engine's host: builds the placeholder scenes that the Unity editor would hold.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Registers the two build scenes. The main scene places the game's scene objects and fills every
/// public reference they hold with a blank placeholder object named after the field.
/// </summary>
public static class SceneBuilder
{
    #region Fields

    /// <summary>
    /// Array sizes the code needs, keyed by "Type.field"; other arrays get one element.
    /// </summary>
    private static Dictionary<string, int> arraySizes = new Dictionary<string, int>()
    {
        {"PathRefs.patches", 3},
        {"PathRefs.patchPropsContainer", 3},
        {"PathRefs.PatchImages", 3},
        {"RewardRefs.starImages", 3},
        {"GamePlayRefs.starTransforms", 3},
        {"GamePlayRefs.starImages", 3},
        {"GamePlayRefs.onBoardingImagesToFade", 2},
        {"PlayerMovementRefs.collectedGems", 6},
        {"PlayerMovementRefs.collectedGemsImages", 6},
        {"PlayerMovementRefs.collectedGemsSpecialGlow", 6},
        {"PlayerMovementRefs.gemGlowImage", 6},
        {"PlayerMovementRefs.dropGemImage", 5},
        {"PlayerMovementRefs.dropGemGlowImage", 5},
        {"PlayerMovementRefs.dropGemSpecialGlow", 5},
        {"PlayerMovementRefs.dropGemObj", 5}
    };

    /// <summary>
    /// Objects the scene holds under another object of the same refs, keyed by "Type.field", with
    /// the parent's field: the round's HUD sits under uiContainer, which the game-play view shows
    /// and hides; the onboarding depth counter stays outside it, as the onboarding shows no HUD.
    /// </summary>
    private static Dictionary<string, string> parents = new Dictionary<string, string>()
    {
        {"GamePlayRefs.gemCountObj", "uiContainer"},
        {"GamePlayRefs.gemCollectedText", "uiContainer"},
        {"GamePlayRefs.currentGemValueText", "uiContainer"},
        {"GamePlayRefs.gemValue", "uiContainer"},
        {"GamePlayRefs.totalEarnings", "uiContainer"},
        {"GamePlayRefs.bucketFull", "uiContainer"},
        {"GamePlayRefs.bucketFullText", "bucketFull"},
        {"GamePlayRefs.startParentObject", "uiContainer"},
        {"GamePlayRefs.tutorial", "uiContainer"},
        {"GamePlayRefs.tapToContinueText", "onBoardingContainer"},
        {"GamePlayRefs.onBoardingButtonObj", "onBoardingContainer"},
        {"RewardRefs.doubleRewardObj", "doubleRewardContainer"},
        {"RewardRefs.doubleText", "doubleRewardObj"},
        {"RewardRefs.claimText", "doubleRewardContainer"},
        {"RewardRefs.singleClaimText", "signleClaimContainer"},
        {"GemMarketItemRefs.unDiscoveredIcon", "unDiscoveredLayer"},
        {"GemMarketItemRefs.unDiscoveredTitle", "unDiscoveredLayer"},
        {"MainMenuRefs.discoveredGemTransform", "gemAnimationObject"},
        {"MainMenuRefs.gemGlow", "gemAnimationObject"},
        {"MainMenuRefs.discoveredGemName", "gemAnimationObject"},
        {"MainMenuRefs.discoveredGemDesc", "gemAnimationObject"}
    };

    /// <summary>
    /// Objects the scene holds inactive because the code shows them when they are due.
    /// </summary>
    private static HashSet<string> hidden = new HashSet<string>()
    {
        "GamePlayRefs.uiContainer",
        "GamePlayRefs.tutorial",
        "GamePlayRefs.onBoardingContainer",
        "GamePlayRefs.onBoardingButtonObj",
        "GamePlayRefs.tapToContinueText",
        "GamePlayRefs.startParentObject",
        "GamePlayRefs.gemValue",
        "GamePlayRefs.totalEarnings",
        "MainMenuRefs.warningText",
        "MainMenuRefs.gemAnimationObject",
        "MainMenuRefs.depthTutorialObject",
        "MainMenuRefs.gemBucketTutorialObject"
    };

    // The claw hangs this far below the character; the path root sits at the claw's height.
    private static float clawOffset = -240f;

    #endregion

    #region APIs

    public static void RegisterScenes()
    {
        // In Unity, scene numbers come from the Build Settings list and each scene is loaded from
        // its saved scene file; here each number is tied in code to a method that builds that
        // scene's objects when it loads.
        EngineHost.RegisterScene(0, "SceneSwitcher", BuildSwitcherScene);
        EngineHost.RegisterScene(1, "GoMiner", BuildMainScene);
    }

    public static void BuildSwitcherScene()
    {
        new GameObject("SceneSwitcher").AddComponent<SceneSwitcher>();
    }

    public static void BuildMainScene()
    {
        Fill(new GameObject("UIIconsData").AddComponent<UIIconsData>());

        ViewRefs viewRefs = new GameObject("viewRefs").AddComponent<ViewRefs>();
        viewRefs.mainMenu = PlaceView<MainMenuRefs, MainMenuEventHandler>("MainMenu");
        viewRefs.reward = PlaceView<RewardRefs, RewardEventHandler>("Reward");
        viewRefs.gemMarket = PlaceView<GemMarketRefs, GemMarketEventHandler>("GemMarket");
        viewRefs.pause = PlaceView<GamePauseRefs, GamePauseEventHandler>("Pause");
        viewRefs.rateUs = PlaceView<RateUsRefs, RateUsEventHandler>("RateUs");
        viewRefs.settings = PlaceView<SettingsRefs, SettingsEventHandler>("Settings");
        viewRefs.confirmationDialog = PlaceView<ConfirmationDialogRefs, ConfirmationDialogEventHandler>("ConfirmationDialog");

        GameRefs gameRefs = new GameObject("GameRefs").AddComponent<GameRefs>();
        viewRefs.transform.SetParent(gameRefs.transform, false);
        gameRefs.viewRefs = viewRefs;
        Fill(gameRefs);

        new GameObject("ApplicationController").AddComponent<ApplicationController>();
    }

    #endregion

    #region Placing

    private static GameObject PlaceView<TRefs, THandler>(string name) where TRefs : MonoBehaviour where THandler : MonoBehaviour
    {
        GameObject root = new GameObject(name);
        TRefs refs = root.AddComponent<TRefs>();
        root.AddComponent<THandler>();
        Fill(refs);
        root.SetActive(false);
        return root;
    }

    private static GameObject Child(Transform parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent, false);
        return go;
    }

    /// <summary>
    /// Sets the references whose place, size or value matters before the plain fill.
    /// </summary>
    private static void Prepare(Component holder)
    {
        if (holder is PathRefs)
        {
            PreparePath((PathRefs)holder);
        }
        else if (holder is PlayerMovementRefs)
        {
            PrepareClaw((PlayerMovementRefs)holder);
        }
        else if (holder is GamePlayRefs)
        {
            PrepareGamePlay((GamePlayRefs)holder);
        }
        else if (holder is UIIconsData)
        {
            PrepareIcons((UIIconsData)holder);
        }
        else if (holder is SoundRefs)
        {
            SoundRefs refs = (SoundRefs)holder;
            refs.sfxClips = MakeClips(typeof(Sfx));
            refs.musicClips = MakeClips(typeof(Music));
        }
    }

    /// <summary>
    /// The patches sit under a path root at the claw's world position, so their props pass through
    /// the claw as the path scrolls.
    /// </summary>
    private static void PreparePath(PathRefs refs)
    {
        Transform path = Child(refs.transform, "path").transform;
        path.position = new Vector3(Screen.width * 0.5f, Screen.height * 0.625f + clawOffset, 0);

        refs.startPatch = Child(path, "startPatch").transform;
        refs.patches = new Transform[3];
        refs.patchPropsContainer = new Transform[3];
        refs.PatchImages = new Image[3];
        for (int i = 0; i < 3; i++)
        {
            GameObject patch = Child(path, "patches[" + i + "]");
            refs.patches[i] = patch.transform;
            refs.PatchImages[i] = patch.AddComponent<Image>();
            refs.patchPropsContainer[i] = Child(patch.transform, "patchPropsContainer[" + i + "]").transform;
        }

        GameObject gem = Child(refs.transform, "gemsPrefab");
        gem.tag = "Gem";
        gem.AddComponent<Collider2D>().radius = 40;
        Fill(gem.AddComponent<GemRefs>());
        gem.SetActive(false);
        refs.gemsPrefab = gem;

        GameObject hurdle = Child(refs.transform, "hurdlePrefab");
        hurdle.tag = "Hurdle";
        hurdle.AddComponent<Collider2D>().radius = 40;
        hurdle.SetActive(false);
        refs.hurdlePrefab = hurdle;
    }

    /// <summary>
    /// The character hangs at the screen's middle x; the claw, its collider and the hook sit below
    /// it and move with its x.
    /// </summary>
    private static void PrepareClaw(PlayerMovementRefs refs)
    {
        Transform character = Child(refs.transform, "character").transform;
        character.position = new Vector3(Screen.width * 0.5f, Screen.height * 0.625f, 0);
        refs.character = character;

        refs.ropeTransform = Child(character, "ropeTransform").transform;
        refs.hook = Child(character, "hook").transform;
        refs.hook.localPosition = new Vector3(0, clawOffset, 0);
        refs.clawObj = Child(character, "clawObj").transform;
        refs.clawObj.localPosition = new Vector3(0, clawOffset, 0);
        refs.clawInnerObj = Child(character, "clawInnerObj").transform;
        refs.clawInnerObj.localPosition = new Vector3(0, clawOffset, 0);

        GameObject collider = Child(character, "characterCollider");
        collider.transform.localPosition = new Vector3(0, clawOffset, 0);
        refs.characterCollider = collider.AddComponent<Collider2D>();
        refs.characterCollider.radius = 60;
        collider.AddComponent<HitController>();

        refs.dropGemsContainer = Child(refs.transform, "dropGemsContainer").transform;
        refs.dropGemObj = new Transform[5];
        for (int i = 0; i < 5; i++)
        {
            refs.dropGemObj[i] = Child(refs.dropGemsContainer, "dropGemObj[" + i + "]").transform;
        }
    }

    private static void PrepareGamePlay(GamePlayRefs refs)
    {
        refs.gameObject.AddComponent<GamePlayEventHandler>();

        refs.speedUpCurve = new AnimationCurve(new Keyframe(0, 0.1f), new Keyframe(1, 1), new Keyframe(10, 1));
        refs.speedSlowCurve = new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 0));

        refs.startParentObject = Child(refs.transform, "startParentObject");
        refs.starTransforms = new Transform[3];
        refs.starImages = new Image[3];
        for (int i = 0; i < 3; i++)
        {
            GameObject star = Child(refs.startParentObject.transform, "starTransforms[" + i + "]");
            refs.starTransforms[i] = star.transform;
            refs.starImages[i] = star.AddComponent<Image>();
        }
    }

    /// <summary>
    /// One blank icon and a white glow for each gem row of the bundled tables.
    /// </summary>
    private static void PrepareIcons(UIIconsData icons)
    {
        int gemCount = CountGemRows();
        icons.GemsIcons = new Sprite[gemCount];
        icons.GemIconGlowColor = new Color[gemCount];
        for (int i = 0; i < gemCount; i++)
        {
            icons.GemsIcons[i] = MakeSprite("GemsIcons[" + i + "]");
            icons.GemIconGlowColor[i] = Color.white;
        }
        icons.specialGemGlowColor = Color.white;
    }

    private static int CountGemRows()
    {
        string[] lines = File.ReadAllLines(AppContext.BaseDirectory + "Resources/Files/metaData.csv");
        int count = 0;
        bool inTable = false;
        bool columnLineSkipped = false;
        foreach (string line in lines)
        {
            string first = line.Split(',')[0].Trim();
            if (!inTable)
            {
                inTable = first == "[GEMS DATA]";
            }
            else if (first == "[END]")
            {
                break;
            }
            else if (!columnLineSkipped)
            {
                columnLineSkipped = true;
            }
            else
            {
                count++;
            }
        }
        return count;
    }

    private static AudioClip[] MakeClips(Type enumType)
    {
        Array values = Enum.GetValues(enumType);
        AudioClip[] clips = new AudioClip[values.Length];
        for (int i = 0; i < values.Length; i++)
        {
            clips[i] = new AudioClip();
            clips[i].name = values.GetValue(i).ToString();
        }
        return clips;
    }

    private static Sprite MakeSprite(string name)
    {
        Sprite sprite = new Sprite();
        sprite.name = name;
        return sprite;
    }

    #endregion

    #region Reflection_Fill

    /// <summary>
    /// Fills each null public field of a placeholder type with a new child named after the field;
    /// the game's own components made this way are filled in turn.
    /// </summary>
    private static void Fill(Component holder)
    {
        Prepare(holder);

        foreach (FieldInfo field in holder.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            if (field.DeclaringType.Assembly == typeof(Component).Assembly || field.GetValue(holder) != null)
            {
                continue;
            }

            Type type = field.FieldType;
            if (type.IsArray && IsPlaceholderType(type.GetElementType()))
            {
                int size;
                if (!arraySizes.TryGetValue(holder.GetType().Name + "." + field.Name, out size))
                {
                    size = 1;
                }
                Array array = Array.CreateInstance(type.GetElementType(), size);
                for (int i = 0; i < size; i++)
                {
                    array.SetValue(Make(type.GetElementType(), field.Name + "[" + i + "]", holder.transform), i);
                }
                field.SetValue(holder, array);
            }
            else if (IsPlaceholderType(type))
            {
                field.SetValue(holder, Make(type, field.Name, holder.transform));
            }
        }

        Arrange(holder);
    }

    /// <summary>
    /// Puts the filled objects under their parents and hides those the scene holds inactive.
    /// </summary>
    private static void Arrange(Component holder)
    {
        foreach (FieldInfo field in holder.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            string key = holder.GetType().Name + "." + field.Name;
            string parent;
            if (parents.TryGetValue(key, out parent))
            {
                TransformOf(field.GetValue(holder)).SetParent(TransformOf(holder.GetType().GetField(parent).GetValue(holder)), false);
            }
            if (hidden.Contains(key))
            {
                TransformOf(field.GetValue(holder)).gameObject.SetActive(false);
            }
        }

        if (holder is GamePlayRefs)
        {
            GamePlayRefs refs = (GamePlayRefs)holder;
            // A scene label the code never sets; the sack-full badge waits at scale zero until
            // the sack is full.
            refs.tapToContinueText.text = "TAP TO CONTINUE";
            refs.bucketFull.localScale = Vector3.zero;
        }
    }

    private static Transform TransformOf(object value)
    {
        return value is GameObject ? ((GameObject)value).transform : ((Component)value).transform;
    }

    private static bool IsPlaceholderType(Type type)
    {
        return type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type) || type == typeof(Sprite)
            || type == typeof(AudioClip) || type == typeof(AnimationCurve);
    }

    private static object Make(Type type, string name, Transform parent)
    {
        if (type == typeof(Sprite))
        {
            return MakeSprite(name);
        }
        if (type == typeof(AudioClip))
        {
            AudioClip clip = new AudioClip();
            clip.name = name;
            return clip;
        }
        if (type == typeof(AnimationCurve))
        {
            return new AnimationCurve();
        }

        GameObject go = Child(parent, name);
        if (type == typeof(GameObject))
        {
            return go;
        }
        if (type == typeof(Transform))
        {
            return go.transform;
        }

        Component component = go.AddComponent(type);
        if (type.Assembly != typeof(Component).Assembly)
        {
            Fill(component);
        }
        return component;
    }

    #endregion
}
