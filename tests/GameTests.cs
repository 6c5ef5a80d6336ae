/*
 * xUnit runs the constructor once per test: it resets PlugScript's statics and rebuilds the scene,
 * while statics of other scripts keep what earlier tests left. Tests step time with Engine.Play
 * and Engine.Frame and send hand and trigger events through LabScene. They then compare panel
 * texts, band colours, log lines and PlugScript's statics with values worked out from the divider:
 * R1 in series with R2 parallel R3, where 2200 and 3300 ohms give 1320.
 */
using System;
using System.Linq;
using System.Reflection;
using LabServer;
using UnityEngine;
using VRTK;
using Xunit;

// The scripts keep their state in statics and the engine stand-in has one scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the game on the example's scene, with the measurement-service stand-in in-process and the
/// game time stepped by frames.
/// </summary>
public class GameTests
{
    public GameTests()
    {
        // A fresh game: PlugScript's statics as when it loads, then the scene.
        foreach (FieldInfo field in typeof(PlugScript).GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
        {
            // Vout_float becomes -1, each string "???", and any other field a new instance of its
            // type, which is 0 or false for numbers and flags.
            field.SetValue(null, field.Name == "Vout_float" ? -1f : field.FieldType == typeof(string) ? "???" : Activator.CreateInstance(field.FieldType));
        }
        LabScene.Build();
    }

    static PlugScript Plug => GameObject.Find("PlugColider").GetComponent<PlugScript>();
    static string Text(string name) => LabScene.Text(name).text;
    static Color ColorOf(string name) => GameObject.Find(name).GetComponent<MeshRenderer>().material.color;
    static GameObject Tagged(string tag) => GameObject.FindGameObjectWithTag(tag);

    /// <summary>resistance1 plugged and its reply read.</summary>
    static void PlugResistance1()
    {
        LabScene.PushIn("resistance1").Ungrab();
        // Three and a half seconds of frames let the plug's reply be read.
        Engine.Play(3.5f);
    }

    static void StartAndPlugResistance1()
    {
        // Sixty 0.1 s frames; the start-up request has been answered by then.
        Engine.Play(6);
        PlugResistance1();
    }

    [Fact]
    public void StartUpRegistersTheCircuitAndLogsTheReply()
    {
        using MeasurementService service = new MeasurementService();
        Engine.Play(6);
        Assert.Contains("Ok: Circuit1", Engine.Log);
    }

    [Fact]
    public void WithTheServiceDownFailuresAreLoggedAndPlayGoesOn()
    {
        StartAndPlugResistance1();
        // Without a service both the start-up request and the plug's request fail, giving two
        // logged SocketException lines, and the battery still shows 5 V with no current.
        Assert.Equal(2, Engine.Log.Count(line => line.StartsWith("SocketException")));
        Assert.Equal("????\nR1", Text("R1Panel"));
        Assert.Equal("5.00 V\n 0.00 mA\nBattery", Text("BatteryText"));
    }

    [Fact]
    public void PluggingEachResistorHoldsItAndSetsTheReadingAndItsBands()
    {
        using MeasurementService service = new MeasurementService();
        Engine.Play(6);
        // Colour-code bands: 102/255 is 0.4 and 153/255 is 0.6, so orange is (1, 0.4, 0) and brown
        // (0.6, 0.4, 0.2); 1500 ohms is brown 1, green 5, red times 100.
        Color orange = new Color(1, 102/255f, 0), brown = new Color(153/255f, 102/255f, 51/255f);
        var expected = new[] {
            ("resistance1", "2200", new[] { Color.red, Color.red, Color.red }),
            ("resistance2", "3300", new[] { orange, orange, Color.red }),
            ("resistance3", "1000", new[] { brown, Color.black, Color.red }),
            ("resistance4", "1500", new[] { brown, Color.green, Color.red }) };
        foreach ((string tag, string ohms, Color[] bands) in expected)
        {
            VRTK_InteractableObject resistor = LabScene.PushIn(tag);
            Assert.False(resistor.IsGrabbed());
            Assert.Same(GameObject.Find("Joint").GetComponent<Rigidbody>(), resistor.GetComponent<ConfigurableJoint>().connectedBody);
            Assert.False(resistor.GetComponent<Rigidbody>().useGravity);
            Assert.Equal(Color.red, ColorOf("VccPin"));
            Assert.Equal(Color.blue, ColorOf("GroundPin"));
            Engine.Play(3.5f);

            // 1320 is R2 parallel R3, 2200*3300/5500; for 2200 ohms vout = 5*1320/3520 = 1.875.
            float vout = 5 * 1320f / (float.Parse(ohms) + 1320), reading = Plug.GetVout_Stage1();
            Assert.Equal(ohms, PlugScript.val_R1);
            // The service answers with three decimals, so the reading only matches to 3 places.
            Assert.Equal(vout, reading, 3);
            Assert.Equal(vout, PlugScript.voutFind, 5);
            // Currents are V/R in amps: 1.875/1320 = 1.42 mA through Req, 1.875/2200 = 0.85 mA
            // through R2, 1.875/3300 = 0.57 mA through R3.
            Assert.Equal(reading / 1320, Plug.GetI_Stage1(), 6);
            Assert.Equal(reading / 2200, Plug.GetI1_Stage1(), 6);
            Assert.Equal(reading / 3300, Plug.GetI2_Stage1(), 6);
            Assert.Equal(bands, LabScene.Bands());
            // Pulled before the next pass so each resistor goes into an empty socket.
            LabScene.PullOut(tag);
        }
    }

    [Fact]
    public void ASecondResistorIsDroppedAndChangesNothing()
    {
        using MeasurementService service = new MeasurementService();
        StartAndPlugResistance1();
        VRTK_InteractableObject second = LabScene.PushIn("resistance2");
        Engine.Play(3.5f);
        // The second resistor is dropped without a joint, and R1 and the output keep resistance1's
        // values.
        Assert.False(second.IsGrabbed());
        Assert.Null(second.GetComponent<ConfigurableJoint>());
        Assert.Equal("2200", PlugScript.val_R1);
        Assert.Equal(1.875f, Plug.GetVout_Stage1());
    }

    [Fact]
    public void PullingR1OutClearsTheCircuitButAnotherLeavingChangesNothing()
    {
        using MeasurementService service = new MeasurementService();
        StartAndPlugResistance1();
        // An exit event for a resistor that is not plugged leaves R1 and activate as they were.
        GameObject.Find("PlugColider").SendMessage("OnTriggerExit", Tagged("resistance2").GetComponent<Collider>());
        Assert.Equal("2200", PlugScript.val_R1);
        Assert.True(PlugScript.activate);

        LabScene.PullOut("resistance1");
        Engine.Play(2);
        // The request after the pull is answered with 0 V.
        Assert.Contains("Vo=0.000", Engine.Log);
        Assert.Equal(new[] { Color.white, Color.white, Color.black }, LabScene.Bands());
        // The expected colour holds 255 per channel rather than Color.white's 1, and struct
        // equality compares the fields exactly.
        Assert.Equal(new Color(255, 255, 255), ColorOf("VccPin"));
        Assert.True(Tagged("resistance1").GetComponent<Rigidbody>().useGravity);
        Assert.Equal(0f, Plug.GetI_Stage1());
        Assert.Equal(0f, Plug.GetI1_Stage1());
        Assert.Equal(0f, Plug.GetI2_Stage1());
        Assert.Equal("????\nR1", Text("R1Panel"));
        Assert.Equal("???", Text("R1Label"));
        Assert.Equal(string.Empty, Text("VoutPanel"));
        Assert.Equal(string.Empty, Text("FoundPanel"));
    }

    [Fact]
    public void GrabbingThePluggedResistorAgainFreesItAndALateReplyIsIgnored()
    {
        using MeasurementService service = new MeasurementService();
        Engine.Play(6);
        VRTK_InteractableObject resistor = LabScene.PushIn("resistance1");
        // One second in, before the reply, the resistor is grabbed again; the frame after the grab
        // turns gravity back on, and the reply that follows leaves activate false and Vout at its
        // reset value.
        Engine.Play(1);
        Assert.False(resistor.GetComponent<Rigidbody>().useGravity);
        resistor.Grab();
        Engine.Frame(0.1f);
        Assert.True(resistor.GetComponent<Rigidbody>().useGravity);
        Engine.Play(3);
        Assert.False(PlugScript.activate);
        Assert.Equal("???", PlugScript.Vout);
    }

    [Fact]
    public void BatteryAndResistorPanelsShowVoltagesValuesAndCurrents()
    {
        using MeasurementService service = new MeasurementService();
        Engine.Play(6);
        Assert.Equal("????\nR1", Text("R1Panel"));
        Assert.Equal("0.00 V\n 2200 ohms\n 0.00 mA\nR2", Text("R2Panel"));

        PlugResistance1();
        Assert.Equal("5.00 V\n 1.42 mA\nBattery", Text("BatteryText"));
        // R1 drops 5 - 1.875 = 3.125 V; R2 and R3, in parallel, both carry the 1.875 V output.
        Assert.Equal("3.12 V\n2200 ohms\n 1.42 mA\nR1", Text("R1Panel"));
        Assert.Equal("1.88 V\n 2200 ohms\n 0.85 mA\nR2", Text("R2Panel"));
        Assert.Equal("1.88 V\n 3300 ohms\n 0.57 mA\nR3", Text("R3Panel"));

        // With the plug object destroyed, one frame leaves the panels with only their blank value
        // lines and titles.
        UnityEngine.Object.Destroy(GameObject.Find("PlugColider"));
        Engine.Frame(0.1f);
        Assert.Equal("\n \nBattery", Text("BatteryText"));
        Assert.Equal("\n \n \nR3", Text("R3Panel"));
    }

    [Fact]
    public void ShortFormLabelsAndAValueOutsideTheList()
    {
        using MeasurementService service = new MeasurementService();
        Engine.Play(6);
        // At start-up R1 is unplugged and its label shows ???, while R3's 3300 ohms shows as 3.3k.
        Assert.Equal("???", Text("R1Label"));
        Assert.Equal("3.3k", Text("R3Label"));
        try
        {
            // 680 is outside the list: the label shows ???, and the service refuses "Wrong Value".
            setColor.ValeurR2 = 680;
            PlugResistance1();
            Assert.Equal("2.2k", Text("R1Label"));
            Assert.Equal("???", Text("R2Label"));
            Assert.Contains(Engine.Log, line => line.StartsWith("FormatException"));
            Assert.False(PlugScript.activate);
            Assert.Equal(string.Empty, Text("FoundPanel"));
        }
        finally
        {
            setColor.ValeurR2 = 2200;
        }
    }

    [Fact]
    public void TheoreticalActualAndTargetPanels()
    {
        using MeasurementService service = new MeasurementService();
        Engine.Play(6);
        LabScene.PushIn("resistance1").Ungrab();
        Engine.Play(1);
        // Until the reply has come there is no actual value, and nothing throws.
        Assert.Equal(string.Empty, Text("FoundPanel"));
        Assert.DoesNotContain(Engine.Log, line => line.Contains("Exception"));
        Engine.Play(2.5f);
        Assert.Equal("Theoretical \nValue = \n1.875V", Text("VoutPanel"));
        Assert.Equal("Actual Value = 1.875V", Text("FoundPanel"));
        // The target shows the first five characters of voud as ToString gives it, for example
        // 1.875 when resistance1's output was picked.
        Assert.Equal("Target Voltage = " + ChangementValeur.voud.ToString().Substring(0, 5) + "V", Text("TargetPanel"));
        // Whole-number voltages are shorter than 5 characters and show as they are.
        (ChangementValeur.voud, PlugScript.voutFind, PlugScript.Vout) = (2f, 2f, "Vo=2");
        Engine.Frame(0.1f);
        Assert.Equal("Theoretical \nValue = \n2V", Text("VoutPanel"));
        Assert.Equal("Actual Value = 2V", Text("FoundPanel"));
        Assert.Equal("Target Voltage = 2V", Text("TargetPanel"));
    }

    [Fact]
    public void ScoreAndInstructionTexture()
    {
        using MeasurementService service = new MeasurementService();
        DisplayScore score = GameObject.Find("ScorePanel").GetComponent<DisplayScore>();
        Engine.Play(6);
        Assert.Equal("idle", score.Material.mainTexture.name);
        PlugResistance1();
        // A reading below the target is too low and one above it too high. The percentages fit 100
        // minus the gap as a percent of the target, truncated: target 1.2 gives 100 - 56.25 =
        // 43.75, shown as 43%.
        foreach ((float target, string text, string texture) in new[] {
            (1.875f, "100%", "hit"), (20f, "9%", "too low"), (1.2f, "43%", "too high") })
        {
            ChangementValeur.voud = target;
            Engine.Frame(0.1f);
            Assert.Equal(text, Text("ScorePanel"));
            Assert.Equal(texture, score.Material.mainTexture.name);
        }
        LabScene.PullOut("resistance1");
        Engine.Frame(0.1f);
        // Once R1 is pulled, one frame clears the score and returns to the idle texture.
        Assert.Equal(string.Empty, Text("ScorePanel"));
        Assert.Equal("idle", score.Material.mainTexture.name);
    }

    [Fact]
    public void FlowsMoveWithTheirBranchCurrentAndStopAtZero()
    {
        using MeasurementService service = new MeasurementService();
        string[] flows = { "FlowGeneral", "FlowR2", "FlowR3" };
        // Reads the horizontal texture offset of each flow's line.
        float[] Offsets() => flows.Select(f => GameObject.Find(f).GetComponent<LineRenderer>().material.mainTextureOffset.x).ToArray();
        StartAndPlugResistance1();
        float[] before = Offsets();
        Engine.Play(1);
        float[] currents = { Plug.GetI_Stage1(), Plug.GetI1_Stage1(), Plug.GetI2_Stage1() };
        for (int i = 0; i < 3; i++)
        {
            // Ten 0.1 s frames each subtract current*1000*0.1, so 1.42 mA moves the general flow
            // by -1.42 in one second.
            Assert.Equal(-currents[i] * 1000, Offsets()[i] - before[i], 3);
        }
        LabScene.PullOut("resistance1");
        before = Offsets();
        Engine.Play(1);
        // With no R1 every current is 0, so the offsets stay put.
        Assert.Equal(before, Offsets());
    }

    [Fact]
    public void VoltageSlidersFollowR1AndTheOutput()
    {
        using MeasurementService service = new MeasurementService();
        StartAndPlugResistance1();
        // Slider order is R1, R2, R3: the drop across R1, then the output twice.
        Assert.Equal(new[] { 3.125f, 1.875f, 1.875f }, LabScene.Sliders());
        LabScene.PullOut("resistance1");
        // The sliders fall to 0 at the pull itself, with no frame in between.
        Assert.Equal(new[] { 0f, 0f, 0f }, LabScene.Sliders());
    }

    [Fact]
    public void SecondSocketColoursThePinsOnlyForAResistor()
    {
        // One frame runs the scripts' Start before the trigger events.
        Engine.Frame(0.1f);
        GameObject socket = GameObject.Find("Socket2");
        // A collider on an untagged object leaves the pins white; a tagged resistor colours them.
        socket.SendMessage("OnTriggerEnter", new GameObject("Hand").AddComponent<Collider>());
        Assert.Equal(Color.white, ColorOf("VccPin"));
        socket.SendMessage("OnTriggerEnter", Tagged("resistance3").GetComponent<Collider>());
        Assert.Equal(Color.red, ColorOf("VccPin"));
        Assert.Equal(Color.blue, ColorOf("GroundPin"));
    }

    [Fact]
    public void WireIsDrawnHiddenAndFollowsMovedEnds()
    {
        WireVisual wire = GameObject.Find("Wire").GetComponent<WireVisual>();
        LineRenderer line = wire.GetComponent<LineRenderer>();
        Assert.True(line.enabled);
        Assert.Equal(wire.obj2.transform.position, line.GetPosition(1));
        Assert.Equal(Color.red, line.startColor);
        Assert.Equal(0.01f, line.startWidth);

        wire.draw(false);
        wire.obj2.transform.position = new Vector3(2, 0, 0);
        // plug updates the line's ends even while it is hidden.
        wire.plug();
        Assert.False(line.enabled);
        Assert.Equal(new Vector3(2, 0, 0), line.GetPosition(1));
        wire.obj1.transform.position = new Vector3(1, 1, 1);
        wire.draw(true);
        Assert.True(line.enabled);
        Assert.Equal(new Vector3(1, 1, 1), line.GetPosition(0));
    }

    [Fact]
    public void TheTargetIsTheOutputOfExactlyOneResistor()
    {
        Engine.Frame(0.1f);
        float[] outputs = new[] { 2200f, 3300f, 1000f, 1500f }.Select(r1 => 5 * 1320f / (r1 + 1320)).ToArray();
        // The four outputs differ, and the test computes them with the same float steps as
        // ChangementValeur, so exact equality holds for the picked one only.
        Assert.Single(outputs, v => v == ChangementValeur.voud);
    }
}
