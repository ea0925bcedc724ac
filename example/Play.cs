using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Does the engine's part for a player at a console: reads commands, one a line, runs frames and
/// prints after each what the screen would show.
/// </summary>
public static class Play
{
    public static void Main()
    {
        Start();
        Console.WriteLine(Status());
        string line;
        while (Host.Running && (line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length > 0)
            {
                Console.WriteLine(Do(line));
            }
        }
    }

    /// <summary>
    /// Starts the engine on the two levels and runs the first frame.
    /// </summary>
    public static void Start()
    {
        Levels.Register();
        Host.Start(typeof(GameCycleManager).Assembly);
        Host.Frame();
    }

    /// <summary>
    /// Carries out one command and returns the status line, after the objects for look, or one
    /// line saying why it can't, with no frame run.
    /// </summary>
    public static string Do(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        int count = 1;
        switch (words.Length > 0 ? words[0] : "")
        {
            case "frames" when words.Length == 2:
                if (!int.TryParse(words[1], out int frames))
                {
                    return "bad number: " + line;
                }
                for (int i = 0; i < frames; i++)
                {
                    Host.Frame();
                }
                return Status();
            case "look" when words.Length == 1:
                return Look() + Status();
            case "mouse" when words.Length == 3:
                if (!Number(words[1], out float x) || !Number(words[2], out float y))
                {
                    return "bad number: " + line;
                }
                Host.SetMousePosition(new Vector3(x, y, 0));
                break;
            case "down" when words.Length == 2:
            case "up" when words.Length == 2:
                if (!int.TryParse(words[1], out int mouseButton))
                {
                    return "bad number: " + line;
                }
                Host.SetMouseButton(mouseButton, words[0] == "down");
                break;
            case "key" when words.Length == 2 && words[1] == "Space":
                Host.PressKey(KeyCode.Space);
                break;
            case "press" when words.Length == 2:
            case "press" when words.Length == 3 && words[1] == "Item":
                Button button = Find(words.Length == 2 ? words[1] : "Item" + words[2])?.GetComponent<Button>();
                if (button == null)
                {
                    return "unknown button: " + line;
                }
                Host.Click(button);
                break;
            case "hit" when words.Length == 3 || words.Length == 4:
                GameObject target = Find(words[1]);
                if (target == null || !target.activeInHierarchy)
                {
                    return "unknown name: " + line;
                }
                if (!Number(words[2], out float speed) || words.Length == 4 && !int.TryParse(words[3], out count))
                {
                    return "bad number: " + line;
                }
                foreach (BaseSoldier soldier in Object.FindObjectsOfType<BaseSoldier>().Take(count))
                {
                    Host.Collide(soldier.gameObject, target, new Vector2(speed, 0));
                }
                break;
            default:
                return "unknown command: " + line;
        }
        Host.Frame();
        return Status();
    }

    /// <summary>
    /// scene N STATE ui=CANVAS intro="TEXT" soldiers=TEXT kills=TEXT items=SLOTS x=TIMESCALE, a slot
    /// shown as its count, in brackets when not interactable, or - when hidden.
    /// </summary>
    public static string Status()
    {
        Canvas shown = Object.FindObjectOfType<Canvas>();
        string slots = string.Join(",", Enumerable.Range(0, 6).Select(i => Find("Item" + i).GetComponent<InventoryItemButton>()).Select(slot =>
            !slot.gameObject.activeSelf ? "-" : slot.ItemButton.interactable ? slot.ItemCountText.text : "(" + slot.ItemCountText.text + ")"));
        return string.Format(CultureInfo.InvariantCulture, "scene {0} {1} ui={2} intro=\"{3}\" soldiers={4} kills={5} items={6} x={7}",
            SceneManager.GetActiveScene().buildIndex, GameCycleManager.Instance.CurrentState, shown ? shown.name : "none",
            UserInterfaceController.Instance.IntroTextArea.text, Find("Soldiers").GetComponent<Text>().text,
            Find("Kills").GetComponent<Text>().text, slots, Time.timeScale);
    }

    /// <summary>
    /// The object of that name in the loaded scenes, an active one first.
    /// </summary>
    public static GameObject Find(string name)
    {
        return Host.SceneObjects().Where(o => o.name == name).OrderBy(o => !o.activeInHierarchy).FirstOrDefault();
    }

    private static string Look()
    {
        StringBuilder text = new StringBuilder();
        foreach (GameObject o in Host.SceneObjects().Where(o => o.activeInHierarchy))
        {
            int depth = 0;
            for (Transform parent = o.transform.parent; parent != null; parent = parent.parent)
            {
                depth++;
            }
            Vector3 position = o.transform.position;
            text.Append(string.Format(CultureInfo.InvariantCulture, "{0}{1} ({2:F2}, {3:F2}, {4:F2}) rot {5:F1} scale ({6}, {7})",
                new string(' ', 2 * depth), o.name, position.x, position.y, position.z,
                o.transform.rotation.eulerAngles.z, o.transform.localScale.x, o.transform.localScale.y));
            Rigidbody2D body = o.GetComponent<Rigidbody2D>();
            if (body != null)
            {
                text.Append(string.Format(CultureInfo.InvariantCulture, " velocity ({0:F2}, {1:F2})", body.velocity.x, body.velocity.y));
            }
            HealthComponent health = o.GetComponent<HealthComponent>();
            if (health != null)
            {
                text.Append(string.Format(CultureInfo.InvariantCulture, " health {0:0.##}", health.CurrentHealth));
            }
            text.AppendLine();
        }
        return text.ToString();
    }

    private static bool Number(string word, out float value)
    {
        return float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
    }
}
