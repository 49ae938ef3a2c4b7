// The start. Unity, the host that runs this game, is not rebuilt: this program does the host's
// part and no more. It sets up the Menu scene as Unity would load it, runs frames through the
// engine stand-in until the menu screen is up, and prints what the status bar shows.
// Usage: dotnet run --project example [data folder]   (the data folder is persistentDataPath)
using System;
using System.IO;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        if (args.Length > 0)
        {
            Directory.CreateDirectory(args[0]);
            Application.persistentDataPath = Path.GetFullPath(args[0]);
        }

        // The menu screen prefab: a root with a child "Camera" holding the camera, the panel and
        // the status bar, whose labels and gauges are its children.
        GameObject menu_prefab = Host.Prefab(new GameObject("GameMenu"));
        GameObject menu_camera = Child(menu_prefab, "Camera");
        menu_camera.AddComponent<Camera>();
        menu_camera.AddComponent<UIPanel>();
        StatusBar status_bar = menu_camera.AddComponent<StatusBar>();
        status_bar.pilot_name = Child(menu_camera, "PilotName");
        status_bar.pilot_name.AddComponent<UILabel>();
        status_bar.score_num = Child(menu_camera, "ScoreNum");
        status_bar.score_num.AddComponent<UILabel>();
        status_bar.cash_num = Child(menu_camera, "CashNum");
        status_bar.cash_num.AddComponent<UILabel>();
        status_bar.fuel_indicator = Child(menu_camera, "FuelIndicator");
        status_bar.fuel_indicator.AddComponent<UISprite>();
        status_bar.timer_indicator = Child(menu_camera, "TimerIndicator");
        status_bar.timer_indicator.AddComponent<UILabel>();

        // The Menu scene: the UI root with its camera, which screens are put under.
        GameObject ui_root = new GameObject("UI Root");
        GameObject ui_camera = Child(ui_root, "Camera");
        ui_camera.AddComponent<Camera>();
        UIManager ui_manager = ui_root.AddComponent<UIManager>();
        ui_manager.UIParent = ui_camera;
        ui_manager.gameMenuPrefab = menu_prefab;

        // Start runs on the first frame and shows the menu; the screen's own Start on the next.
        StatusBar shown = null;
        for (int frame = 0; frame < 600 && !Application.isQuitRequested; frame++)
        {
            Host.Frame();
            if (shown != null)
            {
                break;
            }
            if (ui_manager.stack_go != null && ui_manager.stack_go.Count > 0)
            {
                shown = ui_manager.stack_go.Peek().GetComponentsInChildren<StatusBar>()[0];
            }
        }
        if (shown == null)
        {
            Console.Error.WriteLine("The menu screen did not come up.");
            return 1;
        }

        Console.WriteLine("State: " + GameManager.current_state.state);
        Console.WriteLine("Pilot: " + shown.pilot_name.GetComponent<UILabel>().text);
        Console.WriteLine("Score: " + shown.score_num.GetComponent<UILabel>().text);
        Console.WriteLine("Coins: " + shown.cash_num.GetComponent<UILabel>().text);
        Console.WriteLine("Saved data: " + FXUtils.getDataPath());
        return 0;
    }

    private static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent.transform;
        return child;
    }
}
