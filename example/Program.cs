using System;
using System.Linq;
using UnityEngine;
using VRTK;

/// <summary>
/// Plays Unity's part: builds the scene, runs the frames and delivers the hand's grabs and the
/// socket's trigger events, printing the panels. Arguments name the resistors to plug, in turn.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        LabScene.Build();
        // Start-up: Init's reply is read after 5.5 s.
        Engine.Play(6);
        foreach (string tag in args.Length > 0 ? args : LabScene.Resistors)
        {
            LabScene.PushIn(tag).Ungrab();
            // The reply is read after 3 s.
            Engine.Play(3.5f);
            Show(tag + " plugged");

            string otherTag = LabScene.Resistors[(Array.IndexOf(LabScene.Resistors, tag) + 1) % LabScene.Resistors.Length];
            VRTK_InteractableObject other = LabScene.PushIn(otherTag);
            GameObject.Find("PlugColider").SendMessage("OnTriggerExit", other.GetComponent<Collider>());
            Engine.Play(3.5f);
            Console.WriteLine($"{otherTag} pushed in as well: {(other.IsGrabbed() ? "still held" : "dropped")}, R1 stays {PlugScript.val_R1} ohms");

            LabScene.PullOut(tag);
            Engine.Play(2);
            Show(tag + " pulled out");
        }
    }

    static void Show(string title)
    {
        Console.WriteLine("== " + title);
        foreach (string panel in new[] { "BatteryText", "R1Panel", "R2Panel", "R3Panel", "R1Label", "R2Label", "R3Label", "VoutPanel", "FoundPanel", "TargetPanel", "ScorePanel" })
        {
            Console.WriteLine($"{panel,-12} {LabScene.Text(panel).text.Replace("\n", " | ")}");
        }
        Console.WriteLine("R1 bands     " + string.Join(" ", LabScene.Bands()));
        Console.WriteLine("Sliders      " + string.Join(" ", LabScene.Sliders().Select(v => v.ToString("0.000") + " V")));
        Console.WriteLine("Score shows  " + GameObject.Find("ScorePanel").GetComponent<DisplayScore>().Material.mainTexture.name);
    }
}
