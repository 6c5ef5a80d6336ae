/*
 * Scores the measured output against the target voltage and swaps the instruction texture on the
 * shared material. While no measurement is active, the score is blank and texture 0 shows.
 */
using UnityEngine;
using UnityEngine.UI;

public class DisplayScore : MonoBehaviour
{
	public Text Score;
	public Material Material;
	public Texture2D[] Instruction_Texture;

	private float playerScore ;
	private bool isSuperior;

    void Start()
    {
		Material.mainTexture = Instruction_Texture[0];
    }

    // Update is called once per frame
    void Update()
    {
        if(PlugScript.activate == true)
        {
			if (ChangementValeur.voud > float.Parse(PlugScript.Vout.Substring(3)))
			{
				playerScore = float.Parse(PlugScript.Vout.Substring(3))/ChangementValeur.voud*100;
				isSuperior = false;
			}
			else
			{
				// The score is symmetric around the target: with a 2 V target, 1.8 V scores 90 and
				// 2.2 V scores (2 - 1.1) * 100 = 90.
				playerScore = (2-float.Parse(PlugScript.Vout.Substring(3))/ChangementValeur.voud)*100;
				isSuperior = true;
			}

			// Whole-number part of the score, e.g. "100%" for a perfect hit.
			Score.text = ((int)playerScore).ToString() + "%";

			// Index 1 marks a close hit, 2 a reading too low and 3 one too high, so the array
			// needs at least four textures.
			if (playerScore > 93)
			{
				Material.mainTexture = Instruction_Texture[1];
			}
			else if (isSuperior == false)
			{
				Material.mainTexture = Instruction_Texture[2];
			}
			else if (isSuperior == true)
			{
				Material.mainTexture = Instruction_Texture[3];
			}
        }
        else
        {
			Score.text = string.Empty;
			Material.mainTexture = Instruction_Texture[0];
        }
    }
}
