// The Welcome (menu) scene: the showcase under Bg drawn into a texture, the profile header, the leaderboard, the name
// prompt, the sign-in overlay, the quality note, Play, and the camera that carries WelcomeInit.
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.UI;
using eageramoeba.DeviceRating;

public static class WelcomeScene
{
    /// <summary>
    /// Kit.Make finds or creates by path, so a repeated path reuses the same object. WelcomeInit
    /// lands on the camera made just above it.
    /// </summary>
    public static void Build()
    {
        GameObject cam = Kit.Make("Main Camera", typeof(Camera), typeof(PostProcessingBehaviour), typeof(DeviceRating));
        cam.tag = "MainCamera";
        // "PostProfile" must already be registered, which Prefabs.Register does.
        cam.GetComponent<PostProcessingBehaviour>().profile = Resources.Load<PostProcessingProfile>("PostProfile");
        var welcome = Kit.Add<WelcomeInit>("Main Camera");

        // The camera under Bg renders the showcase into this 960×420 texture with a 24-bit depth
        // buffer, which WelcomeInit holds.
        welcome.rt = new RenderTexture(960, 420, 24) { name = "Showcase" };
        Kit.Add<Camera>("Bg/RenderCam").targetTexture = welcome.rt;

        // Giving UI a RectTransform makes Kit.Make add one to every child created under it.
        GameObject ui = Kit.Make("UI", typeof(RectTransform));
        Kit.Label(ui, "Header/Profile/Name");
        Kit.Label(ui, "Header/Profile/LvlVal");
        Kit.Add<RawImage>(ui, "Header/Profile/Image/Mask/Img");

        var show = Kit.Add<ToggleGroup>(ui, "LeaderBoard/Show");
        foreach (string board in new[] { "Me", "Top" })
        {
            var t = Kit.Add<Toggle>(ui, "LeaderBoard/Show/" + board);
            t.group = show;
            t.isOn = board == "Me";
            // foreach gives each iteration its own board variable, so each toggle reports "Me" or
            // "Top"; "Me" starts on.
            t.onValueChanged.AddPersistentListener(() => welcome.ChangeLeaderBoard(board));
        }
        Kit.Make(ui, "LeaderBoard/Users").GetComponent<RectTransform>().sizeDelta = new Vector2(450, 560);
        // This row serves as a template and is hidden below.
        welcome.user = Kit.Make(ui, "LeaderBoard/Users/User", typeof(Image));
        Kit.Add<RawImage>(welcome.user, "Img");
        Kit.Label(welcome.user, "Rank/Text");
        Kit.Label(welcome.user, "Distance");
        Kit.Label(welcome.user, "UserName");
        welcome.user.SetActive(false);
        welcome.selected = new Sprite { name = "Selected" };
        Kit.Label(ui, "LeaderBoard/Loading", "Loading...");
        Kit.Label(ui, "LeaderBoard/Error", "Could not load the leaderboard.").gameObject.SetActive(false);

        Kit.Add<InputField>(ui, "EnterName/Bg/InputField");
        // OnClick paths resolve from the scene roots, so they start with "UI/".
        Kit.OnClick("UI/EnterName/Bg/Ok", welcome.SaveName);
        Kit.Add<Image>(ui, "Signing").enabled = false;
        Kit.Label(ui, "Signing/Text", "Signing in...");

        foreach (string q in new[] { "Low", "Medium", "High" })
        {
            Kit.Label(ui, "Quality/Bg/" + q, q);
            Kit.Hide("UI/Quality/Bg/" + q + "/Green");
        }
        Kit.Label(ui, "Quality/Bg/Text");
        // The existing Quality object is returned here, and the close action captures it.
        GameObject quality = Kit.Make(ui, "Quality");
        Kit.OnClick("UI/Quality/Bg/Close", () => quality.SetActive(false));
        // These panels are built while active, then all start hidden.
        Kit.Hide("UI/EnterName", "UI/Signing", "UI/Quality");

        Kit.OnClick("UI/Play", welcome.Play);
        welcome.spin = new RuntimeAnimatorController { name = "Spin" };
    }
}
