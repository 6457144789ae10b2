// Stands in for the main scene's prefab assets that the managers instantiate: rank-up panel,
// offline messages, floating "+N", bullet decal, cash and skill-point flyers, task panel, random
// case and the case / practice bonus popups, with the child names the scripts find.
using UnityEngine;
using UnityEngine.UI;

public static partial class MainScene
{
    /// <summary>RankUpPanel: its clip ends in DestroyScript.DestroyObject, so OnDestroy raises RankUpPanel.OnClose.</summary>
    static GameObject RankUpPanelPrefab()
    {
        GameObject panel = B.Prefab("RankUpPanel", typeof(Image), typeof(RankUpPanel), typeof(DestroyScript));
        Animator animator = panel.AddComponent<Animator>();
        // Played at speed 0.3 (RankUpPanel.SetData): about five seconds on screen.
        animator.AddClip("RankUp", 1.5f, "DestroyObject");
        animator.defaultState = "RankUp";
        B.Img("Shine", panel.transform, Placeholders.Sprite("shine")).gameObject.AddComponent<ShineRotator>();
        B.Tmp("Title", panel.transform, "RANK UP!");
        B.Img("RankImg", panel.transform);
        B.Tmp("RankText", panel.transform);
        B.Tmp("RewardText", panel.transform);
        return panel;
    }

    /// <summary>OfflineNotifier: removes itself after five seconds; OK closes it at once.</summary>
    static GameObject OfflineNotifierPrefab()
    {
        GameObject notifier = B.Prefab("OfflineNotifier", typeof(Image), typeof(OfflineNotifier), typeof(DestroyScript));
        B.Tmp("Message", notifier.transform);
        Button ok = B.Btn("OkButton", notifier.transform, notifier.GetComponent<DestroyScript>(), "DestroyObject");
        B.Text("Label", ok.transform, "OK");
        return notifier;
    }

    /// <summary>OfflineNotifierQuestion: its Start wires YesButton and NoButton itself.</summary>
    static GameObject OfflineNotifierQuestionPrefab()
    {
        GameObject question = B.Prefab("OfflineNotifierQuestion", typeof(Image), typeof(OfflineNotifierQuestion));
        B.Tmp("Message", question.transform);
        B.Text("Label", B.Btn("YesButton", question.transform).transform, "Double it");
        B.Text("Label", B.Btn("NoButton", question.transform).transform, "Collect");
        return question;
    }

    /// <summary>The floating "+N" of a tap: pulses (TapAnimation), rises and fades out (FadeAnimation).</summary>
    static GameObject TapAnimPrefab()
    {
        GameObject anim = B.Prefab("TapAnim", typeof(CanvasGroup), typeof(TapAnimation), typeof(FadeAnimation));
        anim.GetComponent<FadeAnimation>().animationDuration = 1f;
        B.Tmp("Text", anim.transform);
        return anim;
    }

    static GameObject DecalPrefab()
    {
        return B.Prefab("BulletDecal", typeof(Image), typeof(BulletDecal));
    }

    /// <summary>Cash flyer: CTText; CaseManager's tween ends in DestroyScript.DestroyObject.</summary>
    static GameObject CashFlyerPrefab()
    {
        GameObject flyer = B.Prefab("CashAnim", typeof(Image), typeof(DestroyScript));
        flyer.GetComponent<Image>().sprite = Placeholders.Sprite("cash");
        B.Text("CTText", flyer.transform);
        return flyer;
    }

    /// <summary>Skill-point flyer: SPTText; PracticeManager's tween ends in DestroyScript.DestroyObject.</summary>
    static GameObject SkillFlyerPrefab()
    {
        GameObject flyer = B.Prefab("SPAnim", typeof(Image), typeof(DestroyScript));
        flyer.GetComponent<Image>().sprite = Placeholders.Sprite("star");
        B.Text("SPTText", flyer.transform);
        return flyer;
    }

    /// <summary>A training task: ButtonState (idle, its start button wired by TaskManager) and RunningState.</summary>
    static GameObject TaskPanelPrefab()
    {
        GameObject panel = B.Prefab("TaskPanel", typeof(Image));
        Transform idle = B.Go("ButtonState", panel.transform).transform;
        B.Tmp("Title", idle);
        Transform rewards = B.Go("Rewards", idle).transform;
        B.Img("SPIcon", rewards, Placeholders.Sprite("star"));
        B.Tmp("SPText", rewards);
        B.Img("CashIcon", rewards, Placeholders.Sprite("cash"));
        B.Tmp("CashText", rewards);
        B.Tmp("TimeText", B.Go("Time", idle).transform);
        B.Text("Label", B.Btn("StartButton", idle).transform, "START");

        Transform running = B.Off(B.Go("RunningState", panel.transform)).transform;
        GameObject bar = B.Go("ProgressBar", running, typeof(Slider), typeof(TaskProgressBar));
        B.Img("Fill", bar.transform, Placeholders.Sprite("progressFill"));
        B.Tmp("TimeCounter", running);
        return panel;
    }

    /// <summary>RandomCase: clicking it calls RandomCase.OnClick.</summary>
    static GameObject RandomCasePrefab()
    {
        GameObject randomCase = B.Prefab("RandomCase", typeof(Image), typeof(RandomCase), typeof(Button));
        randomCase.GetComponent<Button>().onClick.AddPersistentListener(randomCase.GetComponent<RandomCase>(), "OnClick");
        Size(randomCase, 160, 160);
        return randomCase;
    }

    /// <summary>CaseBonusPopup: its Start wires YesButton (rewarded video) and NoButton itself.</summary>
    static GameObject CaseBonusPopupPrefab()
    {
        GameObject popup = B.Prefab("CaseBonusPopup", typeof(Image), typeof(CaseBonusPopup));
        B.Tmp("Title", popup.transform, "Watch a video to double your reward?");
        Transform caseBonus = B.Go("CaseBonus", popup.transform).transform;
        B.Img("CaseImg", B.Go("InitReward", caseBonus).transform);
        B.Img("CaseImg", B.Go("FinalReward", caseBonus).transform);
        Transform cashBonus = B.Go("CashBonus", popup.transform).transform;
        B.Text("Text", B.Go("InitReward", cashBonus).transform);
        B.Text("Text", B.Go("FinalReward", cashBonus).transform);
        B.Text("Label", B.Btn("YesButton", popup.transform).transform, "Watch video");
        B.Text("Label", B.Btn("NoButton", popup.transform).transform, "No, thanks");
        return popup;
    }

    /// <summary>PracticeBonusPopup: its Start wires YesButton (rewarded video) and NoButton itself.</summary>
    static GameObject PracticeBonusPopupPrefab()
    {
        GameObject popup = B.Prefab("PracticeBonusPopup", typeof(Image), typeof(PracticeBonusPopup));
        B.Text("Desc", popup.transform);
        B.Text("Reward", popup.transform);
        B.Text("Label", B.Btn("YesButton", popup.transform).transform, "Watch video for x2");
        B.Text("Label", B.Btn("NoButton", popup.transform).transform, "Collect");
        return popup;
    }
}
