// The host: registers MainScene for "main", loads it, then runs frames as the typed commands say.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    const float Frame = 1f / 60f;

    public static void Main()
    {
        SceneManager.AddScene("main", MainScene.Build);
        SceneManager.LoadScene("main");
        EngineHost.Step(Frame);

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }
            if (words[0] == "wait" && words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
            {
                for (int i = 0; i < Math.Round(seconds / Frame); i++)
                {
                    EngineHost.Step(Frame);
                }
            }
            else if (words[0] == "tap" && words.Length == 2)
            {
                Tap(words[1]);
            }
            else if (words[0] == "touch" && words.Length == 3
                && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float x)
                && float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out float y))
            {
                EngineHost.Touch(Camera.main.WorldToScreenPoint(new Vector3(x, y, 0)));
            }
            else if (words[0] == "release" && words.Length == 1)
            {
                EngineHost.Release();
            }
            else if (words[0] == "show" && words.Length == 1)
            {
                Show();
            }
            else
            {
                Console.WriteLine("commands: wait S | tap NAME | touch X Y | release | show");
            }
        }
    }

    // A finger on the button: pressed only when it is active and interactable.
    static void Tap(string name)
    {
        Button button = UnityEngine.Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == name);
        if (button == null)
        {
            Console.WriteLine("no button " + name + " on the screen");
        }
        else if (!button.interactable || !button.enabled)
        {
            Console.WriteLine(name + " is not interactable");
        }
        else
        {
            try
            {
                button.onClick.Invoke();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }

    // What can be seen: active, and not scaled down to nothing.
    static bool Seen(Component c)
    {
        Vector3 scale = c.transform.lossyScale;
        return scale.x != 0 && scale.y != 0;
    }

    static void Show()
    {
        foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.enabled && Seen(t)))
        {
            Console.WriteLine(text.name + ": " + text.text.Replace("\n", " "));
        }
        foreach (Slider slider in UnityEngine.Object.FindObjectsOfType<Slider>().Where(Seen))
        {
            Console.WriteLine(slider.name + ": " + slider.value.ToString("0.0", CultureInfo.InvariantCulture) + " / " + slider.maxValue.ToString(CultureInfo.InvariantCulture));
        }
        foreach (SpriteRenderer sprite in UnityEngine.Object.FindObjectsOfType<SpriteRenderer>().Where(Seen))
        {
            Console.WriteLine(sprite.name + " " + (Vector2)sprite.transform.position);
        }
        foreach (TextMesh mesh in UnityEngine.Object.FindObjectsOfType<TextMesh>().Where(Seen))
        {
            Console.WriteLine(mesh.name + ": " + mesh.text + " " + (Vector2)mesh.transform.position);
        }
    }
}
