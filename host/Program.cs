// The start: plays Unity's part for the game and no more. It loads the scene, runs frames of 1/30 s, turns
// the commands typed on standard input into a player's input, and shows the screen as text. With --edit
// it runs the scene as the editor does (not playing) and prints what the editor-time scripts built.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Ixmerel.Common;
using PathCreation;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
    public const float FrameSeconds = 1f / 30f;

    public const string Usage = "Commands: tap X Y | hold S | wait S | click NAME | screen | pause | resume | quit";

    public static int Main(string[] args)
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        if (args.Contains("--edit"))
        {
            EditView();
            return 0;
        }
        Scene.Load(true);
        EngineLoop.RunFrame(FrameSeconds);
        Console.WriteLine(Usage);
        string line;
        while ((line = Console.ReadLine()) != null && Execute(line))
        {
        }
        EngineLoop.Broadcast("OnApplicationQuit");
        return 0;
    }

    /// <summary>Runs one command; false when the player quits.</summary>
    public static bool Execute(string line)
    {
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string command = words.FirstOrDefault() ?? "";
        float Number(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
        try
        {
            switch (command)
            {
                case "tap":
                    Vector3 point = new Vector3(Number(1), Number(2));
                    Input.SetMouse(true, point);
                    EngineLoop.RunFrame(FrameSeconds);
                    Input.SetMouse(false, point);
                    Click(Raycast(point), point);
                    EngineLoop.RunFrame(FrameSeconds);
                    break;
                case "hold":
                    float seconds = Number(1);
                    Input.SetMouse(true, Scene.ScreenCenter);
                    Frames(seconds);
                    Input.SetMouse(false, Scene.ScreenCenter);
                    break;
                case "wait":
                    Frames(Number(1));
                    break;
                case "click":
                    string name = string.Join(" ", words.Skip(1));
                    Selectable target = Object.FindObjectsOfType<Selectable>().FirstOrDefault(s => Name(s.gameObject) == name);
                    if (target == null)
                    {
                        Console.WriteLine("No active button or toggle named '" + name + "'.");
                        break;
                    }
                    Click(target.gameObject, target.transform.position);
                    EngineLoop.RunFrame(FrameSeconds);
                    break;
                case "screen":
                    Console.Write(Screen());
                    break;
                case "pause":
                case "resume":
                    EngineLoop.Broadcast("OnApplicationPause", command == "pause");
                    EngineLoop.RunFrame(FrameSeconds);
                    break;
                case "quit":
                    return false;
                case "":
                    break;
                default:
                    Console.WriteLine(Usage);
                    break;
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
        {
            Console.WriteLine(Usage);
        }
        return true;
    }

    public static void Frames(float seconds)
    {
        for (int i = Math.Max(1, (int)Math.Round(seconds / FrameSeconds)); i > 0; i--) EngineLoop.RunFrame(FrameSeconds);
    }

    /// <summary>What the event system finds under a point: the topmost active button or toggle.</summary>
    private static GameObject Raycast(Vector3 point)
    {
        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(new PointerEventData(EventSystem.current) { position = point }, results);
        return results.Select(r => r.gameObject).FirstOrDefault();
    }

    private static void Click(GameObject target, Vector3 point)
    {
        target?.GetComponent<IPointerClickHandler>().OnPointerClick(new PointerEventData(EventSystem.current) { position = point });
    }

    /// <summary>The name without the "(Clone)" that Instantiate adds.</summary>
    public static string Name(GameObject go) => go.name.Replace("(Clone)", "");

    /// <summary>The screen as text: the game state and the cars, then each canvas's active texts, images
    /// with a sprite (and their fill), buttons and toggles, and the panels' animator triggers.</summary>
    public static string Screen()
    {
        StringBuilder text = new StringBuilder();
        GameManager manager = GameManager.Instance;
        PlayerCarController car = Object.FindObjectOfType<PlayerCarController>();
        text.AppendLine($"state {manager.GameStateManager.GetCurrentState()}, level {manager.DataManager.GetPlayerData().Data.currentLevel}");
        if (car.PathMovement != null)
        {
            Transform brakeLight = car.transform.GetChild(0), brakeEffect = car.transform.GetChild(1);
            text.AppendLine($"car at {car.transform.position}, speed {car.PathMovement.speed:0.0}, track {car.PathMovement.GetCurrentProgress():P0}"
                + (brakeLight.gameObject.activeSelf ? ", brake light" : "") + (car.GetComponent<TrailRenderer>().emitting ? ", skid trail" : "")
                + (brakeEffect.gameObject.activeSelf && brakeEffect.GetComponent<ParticleSystem>().isPlaying ? ", brake particles" : ""));
        }
        text.AppendLine($"camera at {Object.FindObjectOfType<Camera>().transform.position}");
        foreach (EnemyCarController enemy in Object.FindObjectsOfType<EnemyCarController>())
        {
            text.AppendLine($"traffic car at {enemy.transform.position}{(enemy.Crashed ? ", crashed" : "")}");
        }
        foreach (Canvas canvas in Object.FindObjectsOfType<Canvas>()) Describe(canvas.transform, 0, text);
        return text.ToString();
    }

    private static void Describe(Transform t, int depth, StringBuilder text)
    {
        if (!t.gameObject.activeInHierarchy) return;
        List<string> parts = new List<string>();
        Animator animator = t.GetComponent<Animator>();
        if (animator != null && animator.setTriggers.Any()) parts.Add("[" + string.Join(", ", animator.setTriggers) + "]");
        Text label = t.GetComponent<Text>();
        if (label != null && label.text != "") parts.Add("\"" + label.text + "\"");
        Image image = t.GetComponent<Image>();
        if (image != null && image.sprite != null) parts.Add("<" + image.sprite.name + ">" + (image.fillAmount < 1 ? $" {image.fillAmount:P0}" : ""));
        Button button = t.GetComponent<Button>();
        if (button != null) parts.Add("(button" + (button.interactable ? "" : ", disabled") + ")");
        Toggle toggle = t.GetComponent<Toggle>();
        if (toggle != null) parts.Add("(toggle " + (toggle.isOn ? "on" : "off") + ")");
        if (depth == 0 || parts.Count > 0)
        {
            text.AppendLine(new string(' ', 2 * depth) + Name(t.gameObject) + (parts.Count > 0 ? ": " + string.Join(" ", parts) : ""));
        }
        foreach (Transform child in t) Describe(child, depth + 1, text);
    }

    /// <summary>The editor: not playing, so only [ExecuteInEditMode] scripts run. The level preview is
    /// built and rebuilt once, tracks recalculate their paths, pins stay flat and the camera keeps its
    /// offset; then a track is moved, and the gizmos are drawn.</summary>
    public static void EditView()
    {
        Scene.Load(false);
        for (int i = 0; i < 3; i++) EngineLoop.RunFrame(FrameSeconds);
        StringBuilder text = new StringBuilder("Editor view (not playing)\n");
        GameController game = Object.FindObjectOfType<GameController>();
        Track[] tracks = Object.FindObjectsOfType<Track>();
        text.AppendLine($"Level preview: {tracks.Length} tracks, {Object.FindObjectsOfType<PickUpPoint>().Length} pick-up and {Object.FindObjectsOfType<DeliveryPoint>().Length} delivery points");
        foreach (Track track in tracks) text.AppendLine("  " + Describe(track));
        foreach (Transform point in Object.FindObjectsOfType<PickUpPoint>().Select(p => p.transform).Concat(Object.FindObjectsOfType<DeliveryPoint>().Select(p => p.transform)))
        {
            Transform pin = point.Cast<Transform>().First(c => c.name == "Pin");
            text.AppendLine($"  {Name(point.gameObject)} pin at {pin.position}, rotation {pin.eulerAngles}");
        }
        CameraController camera = Object.FindObjectOfType<CameraController>();
        text.AppendLine($"Camera at {camera.transform.position}, player car at {camera.player.transform.position}");
        Track moved = tracks[0];
        moved.transform.position += new Vector3(10, 0, 0);
        EngineLoop.RunFrame(FrameSeconds);
        text.AppendLine("Moved " + Describe(moved));
        TrackBuilder builder = Object.FindObjectOfType<TrackBuilder>();
        text.AppendLine($"TrackBuilder: {builder.RoadParts.Count} parts, current {builder.CurrentPart.transform.position}, anchor part {builder.LastPart.transform.position}");
        Console.Write(text);
        EngineLoop.Broadcast("OnDrawGizmos");
    }

    private static string Describe(Track track)
    {
        BezierPath path = track.path.bezierPath;
        return $"{Name(track.gameObject)}: {track.RoadParts.Count} parts, path from {path.GetPoint(0)} to {path.GetPoint(path.NumPoints - 1)} ({path.NumPoints} points)";
    }
}
