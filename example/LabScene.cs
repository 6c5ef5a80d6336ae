/*
 * Build wipes the scene, creates each object under a fixed name or tag, adds its components in
 * order, then fills in their public fields. A script's Awake runs as it is added but Start waits
 * for the first frame, so those fields are set before any Start runs. PushIn and PullOut act as
 * the hand and the plug's trigger events. Bands, Sliders and Text read state back through
 * GameObject.Find, which takes the first active object of a name.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using VRTK;

/// <summary>
/// Builds the game's scene as Unity loads it: the objects, the scripts from src/ on them and their
/// public fields. The example and the tests both play on it.
/// </summary>
public static class LabScene
{
    /// <summary>
    /// Names and tags of the plug-in resistors; Program plugs the entry after the current one as
    /// the second resistor, wrapping from the last back to the first.
    /// </summary>
    public static readonly string[] Resistors = { "resistance1", "resistance2", "resistance3", "resistance4" };
    static readonly string[] SliderNames = { "SliderVoltR1", "SliderVoltR2", "SliderVoltR3" };

    public static void Build()
    {
        // Drops the objects, coroutines and log lines of an earlier Build and sets the time to 0,
        // so Find cannot return an older object of the same name.
        Engine.NewScene();

        PlugScript plug = new GameObject("PlugColider").AddComponent<PlugScript>();
        plug.Ring1 = Object("Ring1", typeof(MeshRenderer));
        plug.Ring2 = Object("Ring2", typeof(MeshRenderer));
        plug.Ring3 = Object("Ring3", typeof(MeshRenderer));
        plug.affichWin = new GameObject("affichWin");
        plug.affichLoose = new GameObject("affichLoose");
        plug.Joint = new GameObject("Joint").AddComponent<Rigidbody>();
        plug.VccColor = Color.red;
        plug.GroundColor = Color.blue;

        foreach (string tag in Resistors)
        {
            Object(tag, typeof(Collider), typeof(Rigidbody), typeof(VRTK_InteractableObject)).tag = tag;
        }
        Object("VccPin", typeof(MeshRenderer)).tag = "VccPin";
        Object("GroundPin", typeof(MeshRenderer)).tag = "GroundPin";
        PlugResistor socket = new GameObject("Socket2").AddComponent<PlugResistor>();
        socket.VccColor = Color.red;
        socket.GroundColor = Color.blue;

        GameObject battery = Object("Battery", typeof(DisplayB));
        Object("BatteryText", typeof(Text)).transform.SetParent(battery.transform);
        Object("R1Panel", typeof(Text), typeof(DisplayR1));
        Object("R2Panel", typeof(Text), typeof(DisplayR2));
        Object("R3Panel", typeof(Text), typeof(DisplayR3));
        // The display and its Text share one object, and the display's field points at that Text,
        // so the value is read under the panel's name.
        Panel<DisplayR1Curved>("R1Label").R1 = Text("R1Label");
        Panel<DisplayR2Curved>("R2Label").R2 = Text("R2Label");
        Panel<DisplayR3Curved>("R3Label").R3 = Text("R3Label");
        Panel<DisplayVout>("VoutPanel").Vout = Text("VoutPanel");
        Panel<DisplayFound>("FoundPanel").Found = Text("FoundPanel");
        Panel<DisplayTarget>("TargetPanel").Target = Text("TargetPanel");
        DisplayScore score = Panel<DisplayScore>("ScorePanel");
        score.Score = Text("ScorePanel");
        score.Material = new Material();
        // Texture i is named instructions[i]: 0 idle, 1 hit, 2 too low, 3 too high; tests check
        // the name of the texture the score panel shows.
        score.Instruction_Texture = new Texture2D[4];
        string[] instructions = { "idle", "hit", "too low", "too high" };
        for (int i = 0; i < instructions.Length; i++)
        {
            score.Instruction_Texture[i] = new Texture2D(1, 1) { name = instructions[i] };
        }

        Object("ChangementValeur", typeof(ChangementValeur));
        // LineRenderer is added before CircuitFlowCreator, so it already exists when the flow's
        // Awake looks it up.
        Object("FlowGeneral", typeof(LineRenderer), typeof(CircuitFlowCreator), typeof(SetGeneralIntensity));
        Object("FlowR2", typeof(LineRenderer), typeof(CircuitFlowCreator), typeof(SetR2Intensity));
        Object("FlowR3", typeof(LineRenderer), typeof(CircuitFlowCreator), typeof(SetR3Intensity));
        foreach (string slider in SliderNames)
        {
            Object(slider, typeof(Slider), typeof(VoltageSet));
        }

        WireVisual wire = Object("Wire", typeof(LineRenderer), typeof(WireVisual)).GetComponent<WireVisual>();
        wire.obj1 = Object("WireStart");
        wire.obj2 = Object("WireEnd");
        // Moved off the origin so the wire's two ends differ.
        wire.obj2.transform.position = new Vector3(0, 0, 1);
        wire.color = Color.red;
        wire.width = 0.01f;
        // The scene's event that shows the wire.
        wire.draw(true);
    }

    /// <summary>The hand grabs the resistor and brings it into the R1 socket, still holding it.</summary>
    public static VRTK_InteractableObject PushIn(string tag)
    {
        VRTK_InteractableObject resistor = GameObject.FindGameObjectWithTag(tag).GetComponent<VRTK_InteractableObject>();
        resistor.Grab();
        // OnTriggerEnter runs on each script of the plug with the resistor's collider, after the
        // grab, so the socket sees a held resistor.
        GameObject.Find("PlugColider").SendMessage("OnTriggerEnter", resistor.GetComponent<Collider>());
        return resistor;
    }

    /// <summary>The hand grabs the resistor again, pulls it out of the R1 socket and lets go.</summary>
    public static void PullOut(string tag)
    {
        VRTK_InteractableObject resistor = GameObject.FindGameObjectWithTag(tag).GetComponent<VRTK_InteractableObject>();
        resistor.Grab();
        // One 0.1 s frame with the resistor held lets Update see the grab before the exit event
        // arrives.
        Engine.Frame(0.1f);
        GameObject.Find("PlugColider").SendMessage("OnTriggerExit", resistor.GetComponent<Collider>());
        resistor.Ungrab();
    }

    public static Color[] Bands() => new[] { "Ring1", "Ring2", "Ring3" }.Select(r => GameObject.Find(r).GetComponent<MeshRenderer>().material.color).ToArray();

    public static float[] Sliders() => SliderNames.Select(s => GameObject.Find(s).GetComponent<Slider>().value).ToArray();

    public static Text Text(string name) => GameObject.Find(name).GetComponent<Text>();

    static T Panel<T>(string name) where T : Component => Object(name, typeof(Text), typeof(T)).GetComponent<T>();

    static GameObject Object(string name, params System.Type[] components)
    {
        GameObject o = new GameObject(name);
        foreach (System.Type type in components)
        {
            o.AddComponent(type);
        }
        return o;
    }
}
