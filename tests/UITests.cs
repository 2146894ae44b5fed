/*
 * Builds scenes by hand to check two components. UIViewport fits its camera to the area between
 * two marker transforms. ButtonDeleteMyImagesPicture shows its objects and forwards clicks only
 * after Init(true).
 */
using UnityEngine;
using Xunit;

public class UITests : EngineTest
{
    [Fact]
    public void ViewportShowsTheRegionBetweenItsMarkers()
    {
        Screen.SetResolution(1000, 500, false);
        Make("Main Camera").AddComponent<Camera>().orthographicSize = 250;
        GameObject topLeft = Make("TopLeft");
        topLeft.transform.position = new Vector3(-400, 150, 0);
        GameObject bottomRight = Make("BottomRight");
        bottomRight.transform.position = new Vector3(-200, -150, 0);
        GameObject view = Make("Viewport");
        Camera camera = view.AddComponent<Camera>();
        UIViewport viewport = view.AddComponent<UIViewport>();
        viewport.topLeft = topLeft.transform;
        viewport.bottomRight = bottomRight.transform;
        viewport.fullSize = 2;

        Engine.Step(0.1f);
        // With orthographicSize 250 on a 1000x500 screen, the main camera spans x -500..500 and y
        // -250..250. The markers then give x = (-400+500)/1000 = 0.1, width = 200/1000 = 0.2, y =
        // (-150+250)/500 = 0.2 and height = 300/500 = 0.6. The expected size 1.2 equals fullSize 2
        // times that height.
        Assert.Equal(new Rect(0.1f, 0.2f, 0.2f, 0.6f), camera.rect);
        Assert.Equal(1.2f, camera.orthographicSize, 4);
        Assert.True(camera.enabled);

        // Deactivating a marker disables the viewport camera on the next step.
        topLeft.SetActive(false);
        Engine.Step(0.1f);
        Assert.False(camera.enabled);
    }

    [Fact]
    public void DeleteButtonHandsItsClicksToTheCallback()
    {
        GameObject panel = Make("DeleteMyImages");
        panel.SetActive(false);
        GameObject android = Make("AndroidButton");
        android.SetActive(false);
        ButtonDeleteMyImagesPicture button = panel.AddComponent<ButtonDeleteMyImagesPicture>();
        SetSerialized(button, "btnAndroid", android);
        int clicks = 0;

        button.Init(false, go => clicks++);
        Assert.False(panel.activeInHierarchy || android.activeInHierarchy);

        button.Init(true, go => clicks++);
        Assert.True(panel.activeInHierarchy && android.activeInHierarchy);
        android.SendMessage("OnClick");
        Assert.Equal(1, clicks);

        // After Dispose, clicks no longer reach the callback.
        button.Dispose();
        android.SendMessage("OnClick");
        Assert.Equal(1, clicks);
    }
}
