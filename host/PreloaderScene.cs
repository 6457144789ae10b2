// Stands in for the Unity editor's "preloader" scene: the loading screen with its dots, progress
// bar and percentage, whose PreloaderScript loads "main".
using UnityEngine;
using UnityEngine.UI;

public static class PreloaderScene
{
    /// <summary>
    /// Positions are local offsets from the UI root at (540, 960). For example, the bar at -300
    /// lands at screen y 660 and the percentage text at -380 lands at y 580.
    /// </summary>
    public static void Build()
    {
        GameObject ui = B.Go("PreloaderUI");
        ui.transform.position = new Vector3(540, 960, 0);
        B.Img("Background", ui.transform, Placeholders.Sprite("background"));
        B.Img("Logo", ui.transform, Placeholders.Sprite("logo")).transform.localPosition = new Vector3(0, 300, 0);

        Text loading = B.Text("LoadingText", ui.transform, "Loading");
        loading.transform.localPosition = new Vector3(0, -200, 0);

        GameObject bar = B.Go("ProgressBar", ui.transform, typeof(Slider), typeof(TaskProgressBar));
        bar.transform.localPosition = new Vector3(0, -300, 0);
        B.Img("Fill", bar.transform, Placeholders.Sprite("progressFill"));

        Text progress = B.Text("ProgressText", ui.transform, "%0");
        progress.transform.localPosition = new Vector3(0, -380, 0);

        // The script sits on its own root object, apart from PreloaderUI. Its references are
        // assigned only after all the UI pieces exist, and the bar reference is the
        // TaskProgressBar component, not the Slider.
        PreloaderScript script = B.Go("Preloader", null, typeof(PreloaderScript)).GetComponent<PreloaderScript>();
        B.Set(script, "loadingText", loading);
        B.Set(script, "ProgressBar", bar.GetComponent<TaskProgressBar>());
        B.Set(script, "ProgressText", progress);
    }
}
