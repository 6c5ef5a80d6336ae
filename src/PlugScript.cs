/*
 * Seats a resistor in the socket and measures the resulting circuit through a local TCP service.
 * When an object tagged resistance1 to resistance4 enters the trigger, it is pinned by a joint,
 * the pins are coloured and the theoretical output is computed from R2 in parallel with R3. SEND
 * then sends the three values and, after a wait, parses the reply. The results sit in static
 * fields that the display scripts read each frame, gated by activate. Leaving the trigger resets
 * everything and sends a zero request, and Update frees the socket when the resistor is grabbed
 * again.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.Net.Sockets;
using System.Text;
using UnityEngine;
using VRTK;

public class PlugScript : MonoBehaviour
{
    /// <summary>
    /// R1 value in ohms as text; it is set as soon as SEND starts, before the reply arrives.
    /// </summary>
    static public string val_R1 = "???";
    /// <summary>
    /// Raw service reply; readers skip its first three characters and parse the rest as the output
    /// voltage.
    /// </summary>
    static public string Vout = "???";

	static private float I1;
	static private float I2;
	static private float I;
	private float Req;
    /// <summary>
    /// Holds -1 until a first reply arrives: DisplayR1 treats -1 as no reading, and DisplayR2 and
    /// DisplayR3 clamp it to 0. It is reset to 0 on exit.
    /// </summary>
    static private float Vout_float = -1;
	/// <summary>
	/// Theoretical output of the divider, with 5 V across R1 in series with Req.
	/// </summary>
	static public float voutFind;
    public GameObject Ring1;
    public GameObject Ring2;
    public GameObject Ring3;
    public GameObject affichWin;
    public GameObject affichLoose;

    public Rigidbody Joint;
    public Color VccColor;
    public Color GroundColor;
    /// <summary>
    /// Standard resistor colour code: the index equals the digit, from 0 black to 9 white.
    /// </summary>
    Color[] ColorsTab = {Color.black, new Color(153/255f, 102/255f, 51/255f), Color.red, new Color(1, 102/255f, 0), Color.yellow, Color.green, Color.blue, Color.magenta, Color.grey, Color.white };
    private GameObject[] VccPin;
    private GameObject[] GroundPin;
    private VRTK_InteractableObject GrabGestion;

    /// <summary>
    /// True while a resistor is seated; it blocks a second resistor and lets SEND drop replies that
    /// arrive after removal.
    /// </summary>
    private bool resistorIn = false;
    /// <summary>
    /// Becomes true once the player has let go of the seated resistor, so that only a later grab
    /// frees the socket.
    /// </summary>
    private bool alreadyUnGrab = false;
    /// <summary>
    /// Colour-band digits of R1 used by DrawR1, e.g. 2, 2, 2 gives 22 × 10² = 2200 ohms.
    /// </summary>
    private int FirstNumber;
    private int SecondNumber;
    private int Multiplier;
    /// <summary>
    /// Set when a measurement has been applied and cleared on exit.
    /// </summary>
    static public bool activate;

    void Start()
    {
        VccPin = GameObject.FindGameObjectsWithTag("VccPin");
        GroundPin = GameObject.FindGameObjectsWithTag("GroundPin");

        // Opens a first exchange with the service; its reply is only logged.
        StartCoroutine(Init());
    }

    void Update()
    {
        // Runs in two steps: it waits for the hand to release the seated resistor, then on the
        // next grab turns gravity back on and frees the socket for another resistor.
        if(resistorIn)
        {   
            if(!alreadyUnGrab)
            {
                alreadyUnGrab = !GrabGestion.IsGrabbed();
            }
            else
            {
                if(GrabGestion.IsGrabbed())
                {
                    alreadyUnGrab = false;
                    GrabGestion.gameObject.GetComponent<Rigidbody>().useGravity = true;
                    resistorIn = false;
                }
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if(other.tag == "resistance1" || other.tag == "resistance2" || other.tag == "resistance3" || other.tag == "resistance4" )
        {
            if( resistorIn == false )
            {
                // The component comes from the first object carrying other's tag, not from other
                // itself.
                GrabGestion = GameObject.FindGameObjectWithTag(other.tag).GetComponent<VRTK_InteractableObject>();
                // The resistor is kinematic while the grab is stopped and the joint is built, then
                // goes back to physics, held by the joint.
                GrabGestion.gameObject.GetComponent<Rigidbody>().isKinematic = true;
                GrabGestion.ForceStopInteracting();
                InitJoint();
                GrabGestion.gameObject.GetComponent<Rigidbody>().isKinematic = false;
                resistorIn = true;

                for (int i = 0; i < VccPin.Length; i++)
                {
                    VccPin[i].GetComponent<MeshRenderer>().material.color = VccColor;
                }
                for (int i = 0; i < GroundPin.Length; i++)
                {
                    GroundPin[i].GetComponent<MeshRenderer>().material.color = GroundColor;
                }


                // Parallel formula, e.g. R2 = R3 = 2200 gives 2200·2200/4400 = 1100.
                Req = (SetColorR3.ValeurR*setColor.ValeurR2) / (SetColorR3.ValeurR+setColor.ValeurR2);

                if(other.tag == "resistance1")
                {
                    // StartCoroutine runs SEND up to its first wait at once, so the request goes
                    // out now; the band digits below are read only after the reply.
                    StartCoroutine(SEND(0));
                    // For example, R1 = 2200 and Req = 1100 give 5·1100/3300 ≈ 1.67 V.
                    voutFind = 5*Req/(2200+Req);
                    FirstNumber = 2;
                    SecondNumber = 2;
                    Multiplier = 2;
                }
                else if (other.tag == "resistance2")
                {
                    StartCoroutine(SEND(1));
                    voutFind = 5*Req/(3300+Req);
                    FirstNumber = 3;
                    SecondNumber = 3;
                    Multiplier = 2;
                }
                else if (other.tag == "resistance3")
                {
                    StartCoroutine(SEND(2));
                    voutFind = 5*Req/(1000+Req);
                    FirstNumber = 1;
                    SecondNumber = 0;
                    Multiplier = 2;
                }
                else if (other.tag == "resistance4")
                {
                    StartCoroutine(SEND(3));
                    voutFind = 5*Req/(1500+Req);
                    FirstNumber = 1;
                    SecondNumber = 5;
                    Multiplier = 2;
                }
            }
            else
            {
                // A second resistor that enters while one is seated is forced out of the player's
                // hand instead.
                VRTK_InteractableObject InFrontGestion = GameObject.FindGameObjectWithTag(other.tag).GetComponent<VRTK_InteractableObject>();
                InFrontGestion.ForceStopInteracting();
            }
        }  
    }

    void OnTriggerExit(Collider other)
    {
        // Only the seated resistor's tag counts; GrabGestion is null until a first resistor has
        // been seated.
        if(GrabGestion != null && other.tag == GrabGestion.tag)
        {
            resistorIn = false;
            StartCoroutine(Multi_OFF());
            GrabGestion.gameObject.GetComponent<Rigidbody>().useGravity = true;
            affichWin.SetActive(false);
            affichLoose.SetActive(false);

            for (int i = 0; i < VccPin.Length; i++)
            {
                VccPin[i].GetComponent<MeshRenderer>().material.color = new Color(255,255,255);
            }
            for (int i = 0; i < GroundPin.Length; i++)
            {
                GroundPin[i].GetComponent<MeshRenderer>().material.color = new Color(255,255,255);
            }

            Ring1.GetComponent<MeshRenderer>().material.color = Color.white;
            Ring2.GetComponent<MeshRenderer>().material.color = Color.white;
            Ring3.GetComponent<MeshRenderer>().material.color = Color.black;
            Vout = "???";
            // With the output at 0, the currents recompute to 0 for nonzero resistances, so the
            // flow visuals and sliders drop to 0, R1 included because setVoltages checks I == 0.
            Vout_float = 0f;
            val_R1 = "???";
            CalculateI1();
            CalculateI2();
            CalculateI();
            setFlowIntensities();
            setVoltages();
            activate = false;
        }
    }

    void DrawR1()
    {
        Ring1.GetComponent<MeshRenderer>().material.color = ColorsTab[FirstNumber];
        Ring2.GetComponent<MeshRenderer>().material.color = ColorsTab[SecondNumber];
        Ring3.GetComponent<MeshRenderer>().material.color = ColorsTab[Multiplier];
    }

    void InitJoint()
    {
        GrabGestion.gameObject.GetComponent<Rigidbody>().useGravity = false;
        // Snaps the resistor to a fixed pose in its parent's space before joining it to Joint;
        // with breakForce 1000, a strong enough pull breaks the joint.
        GrabGestion.gameObject.transform.localPosition = new Vector3(-1.352f, -6.299f, 5.789f);
        GrabGestion.gameObject.transform.localRotation = new Quaternion(0, 0, 0, 1);
        GrabGestion.gameObject.AddComponent<ConfigurableJoint>() ;
        GrabGestion.gameObject.GetComponent<ConfigurableJoint>().connectedBody = Joint;
        GrabGestion.gameObject.GetComponent<ConfigurableJoint>().breakForce = 1000 ;
    }

    string ConvertValue(string Value)
    {
		// Turns ohm text into the short kilo form used in requests, e.g. "3300" to "3.3k";
		// unlisted values become "Wrong Value".
		switch (Value) 
		{
		    case "1000": return "1k";
		    case "1500": return "1.5k";
		    case "2200": return "2.2k";
		    case "3300": return "3.3k";
		    case "4700": return "4.7k";
		    case "10000": return "10k";
		    case "33000": return "33k";
		    case "100000": return "100k";
		    case "330000": return "330k";
    	}
        return "Wrong Value";
    }

    public IEnumerator SEND(int index)
    {
        // Same order as the tag branches: index 0 is resistance1 with 2200, and index 3 is
        // resistance4 with 1500.
        string[] val = { "2200", "3300", "1000", "1500" };
        val_R1 = val[index];
        
        string val_R2 = setColor.ValeurR2.ToString();

        string val_R3 = SetColorR3.ValeurR.ToString();
        // Connect, Write and the later Read are synchronous calls on the main thread; the yield
        // only puts 3 s between the Write and the Read.
        TcpClient tcpclnt = new TcpClient();
        Debug.Log("Client créé");
        tcpclnt.Connect("127.0.0.1", 8001);
        Debug.Log("Connection établie");
        String str = "id=1;Circuit=Circuit1;R1="+ConvertValue(val_R1)+";R2="+ConvertValue(val_R2) +";R3="+ConvertValue(val_R3);
        NetworkStream stm = tcpclnt.GetStream();
        ASCIIEncoding asen = new ASCIIEncoding();
        byte[] sentBytes = asen.GetBytes(str);
        stm.Write(sentBytes,0,sentBytes.Length);
        byte[] receivedBytes = new byte[100];

		yield return new WaitForSeconds(3f);

        // At most 100 bytes are read, and each byte becomes one character, so a longer reply is
        // cut.
        int receivedLength = stm.Read(receivedBytes, 0, receivedBytes.Length);
        string message_recu = "";
        for (int i = 0; i < receivedLength; i++)
        {
            message_recu = message_recu + Convert.ToChar(receivedBytes[i]);
        }
        tcpclnt.Close();

        // A reply that arrives after the resistor has left is dropped, so the reset made on exit
        // is not overwritten.
        if(resistorIn)
        {
            Vout = message_recu;
            DrawR1();
            // float.Parse throws on a non-numeric remainder, which ends the coroutine before
            // activate is set.
            Vout_float = float.Parse(Vout.Substring(3));
            Req = (SetColorR3.ValeurR*setColor.ValeurR2) / (SetColorR3.ValeurR+setColor.ValeurR2);
            CalculateI1();
            CalculateI2();
            CalculateI();
            setFlowIntensities();
            setVoltages();   
            // activate is set last, so the displays only see a complete set of values.
            activate = true;         
        }
    }

    /// <summary>
    /// Same exchange as SEND, sending only the circuit id and waiting 5.5 s; the reply is only
    /// logged.
    /// </summary>
    public IEnumerator Init()
    {
        TcpClient tcpclnt = new TcpClient();
        Debug.Log("Client créé");
        tcpclnt.Connect("127.0.0.1", 8001);
        Debug.Log("Connection établie");
        String str = "id=1;Circuit=Circuit1";
        NetworkStream stm = tcpclnt.GetStream();
        ASCIIEncoding asen = new ASCIIEncoding();
        byte[] sentBytes = asen.GetBytes(str);
        stm.Write(sentBytes,0,sentBytes.Length);
        byte[] receivedBytes = new byte[100];

		yield return new WaitForSeconds(5.5f);

        int receivedLength = stm.Read(receivedBytes, 0, receivedBytes.Length);
        string message_recu = "";
        for (int i = 0; i < receivedLength; i++)
        {
            message_recu = message_recu + Convert.ToChar(receivedBytes[i]);
        }
        tcpclnt.Close();
        Debug.Log(message_recu);
    }

    /// <summary>
    /// Sent on removal with all three resistors at 0; it waits 1.5 s and only logs the reply.
    /// </summary>
    public IEnumerator Multi_OFF()
    {
        TcpClient tcpclnt = new TcpClient();
        Debug.Log("Client créé");
        tcpclnt.Connect("127.0.0.1", 8001);
        Debug.Log("Connection établie");
        String str = "id=1;Circuit=Circuit1;R1=0;R2=0;R3=0";
        NetworkStream stm = tcpclnt.GetStream();
        ASCIIEncoding asen = new ASCIIEncoding();
        byte[] sentBytes = asen.GetBytes(str);
        stm.Write(sentBytes,0,sentBytes.Length);
        byte[] receivedBytes = new byte[100];

		yield return new WaitForSeconds(1.5f);

        int receivedLength = stm.Read(receivedBytes, 0, receivedBytes.Length);
        string message_recu = "";
        for (int i = 0; i < receivedLength; i++)
        {
            message_recu = message_recu + Convert.ToChar(receivedBytes[i]);
        }
        tcpclnt.Close();
        Debug.Log(message_recu);
    }

    /// <summary>
    /// Pushes I, I1 and I2 to the flow singletons; each one is skipped while its instance is not
    /// registered.
    /// </summary>
    public void setFlowIntensities()
    {
        SetGeneralIntensity gen_intensity = SetGeneralIntensity.getInstance();
        if(gen_intensity != null)
        {
            gen_intensity.setIntensity(GetI_Stage1());
        }
        SetR2Intensity gen_r2 = SetR2Intensity.getInstance();
        if(gen_r2 != null)
        {
            gen_r2.setIntensity(GetI1_Stage1());
        }
        SetR3Intensity gen_r3 = SetR3Intensity.getInstance();
        if(gen_r3 != null)
        {
            gen_r3.setIntensity(GetI2_Stage1());
        }
    }

    public float GetI_Stage1()
    {
        return I;
    }

    public float GetI1_Stage1()
    {
        return I1;
    }

    public float GetI2_Stage1()
    {
        return I2;
    }

    public float GetVout_Stage1()
    {
        return Vout_float;
    }

    /// <summary>
    /// Ohm's law per branch: with an output of 1.67 V and R2 = 2200, I1 ≈ 0.00076 A.
    /// </summary>
    public void CalculateI1() {
        I1 = Vout_float / setColor.ValeurR2;
    }

    public void CalculateI2() {
        I2 = Vout_float / (SetColorR3.ValeurR);
    }

    public void CalculateI() {
        I = Vout_float / Req;
    }

    public string GetR1_Stage1()
    {
        return val_R1;
    }

    public float GetVi_Stage1()
    {
        return 5.0f;
    }

    public void setVoltages()
    {
        // Each slider is found by name; a missing object or VoltageSet skips that slider.
        GameObject slideR1Voltage = GameObject.Find("SliderVoltR1");
        if(slideR1Voltage != null)
        {
            VoltageSet setR1Volt = slideR1Voltage.GetComponent<VoltageSet>();
            if (setR1Volt != null)
            {
                // R1 drops 5 V minus the output, but shows 0 when no current flows.
                setR1Volt.setVoltage(I == 0 ? 0 : (5.0f - Vout_float));
            }
        }

        GameObject slideR2Voltage = GameObject.Find("SliderVoltR2");
        if(slideR2Voltage != null)
        {
            VoltageSet setR2Volt = slideR2Voltage.GetComponent<VoltageSet>();
            if (setR2Volt != null)
            {
                // R2 and R3 are in parallel, so both get the output voltage.
                setR2Volt.setVoltage(Vout_float);
            }
        }

        GameObject slideR3Voltage = GameObject.Find("SliderVoltR3");
        if(slideR3Voltage != null)
        {
            VoltageSet setR3Volt = slideR3Voltage.GetComponent<VoltageSet>();
            if (setR3Volt != null)
            {
                setR3Volt.setVoltage(Vout_float);
            }
        }
    }
    
}
