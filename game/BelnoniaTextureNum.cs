/*
 * Draws a non-negative integer as up to eight digit textures, with two comma slots, on a row of
 * renderers set up in the inspector. Start and every Update call setNumberTexture with m_nNumber,
 * so other code changes the display only by setting m_nNumber, through Show, Hide or the field
 * itself. setNumberTexture picks a branch by how many decimal digits the number has, right-aligns
 * the digits so m_goFirst always holds the last digit, and blanks every slot it leaves unused.
 * getNumberTexture maps each single digit to its texture. Show and Hide also switch the separate
 * m_goExtra slot, which the per-frame redraw never touches.
 */
using UnityEngine;

public class BelnoniaTextureNum : MonoBehaviour
{
	/// <summary>
	/// Written into any slot that should look empty: unused leading positions, unused commas, and
	/// every slot when the number is negative.
	/// </summary>
	public Texture2D m_textureBlank;
    public Texture2D m_textureZero;
    public Texture2D m_textureOne;
    public Texture2D m_textureTwo;
    public Texture2D m_textureThree;
    public Texture2D m_textureFour;
    public Texture2D m_textureFive;
    public Texture2D m_textureSix;
    public Texture2D m_textureSeven;
    public Texture2D m_textureEight;
    public Texture2D m_textureNine;
	/// <summary>
	/// m_textureComa goes into the comma slots once the number is long enough, and m_textureExtra
	/// is only applied to m_goExtra by Show.
	/// </summary>
	public Texture2D m_textureComa;
	public Texture2D m_textureExtra;
	
	/// <summary>
	/// Digit slots, counted from the right: m_goFirst takes the last (ones) digit and m_goEighth
	/// the first digit of an eight-digit number. Any slot left unassigned is skipped by a null
	/// check.
	/// </summary>
	public GameObject m_goFirst;
	public GameObject m_goSecond;
	public GameObject m_goThird;
	public GameObject m_goFourth;
	public GameObject m_goFifth;
	public GameObject m_goSixth;
	public GameObject m_goSeventh;
	public GameObject m_goEighth;
	/// <summary>
	/// m_goComa_1 shows a comma from four digits upward and m_goComa_2 from seven digits upward,
	/// otherwise both are blank.
	/// </summary>
	public GameObject m_goComa_1;
	public GameObject m_goComa_2;
	public GameObject m_goExtra;
	
	/// <summary>
	/// Value redrawn every frame: zero or more shows its digits, and any negative value blanks all
	/// digit and comma slots.
	/// </summary>
	public int m_nNumber = 0;
	// Use this for initialization
	void Start () 
	{
		// Draws once before the first frame so the initial value appears without waiting for
		// Update.
		setNumberTexture(m_nNumber);
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Reapplies every texture each frame even when m_nNumber has not changed, so a new value
		// set by any caller shows on the next frame.
		setNumberTexture(m_nNumber);
	}
	
	/// <summary>
	/// Works on the decimal string of nNumber: its length picks the branch, and character i of the
	/// string goes to the slot that is (length - i) places from the right.
	/// </summary>
	void setNumberTexture(int nNumber)
	{
		// Negative numbers skip all digit branches and go to the final else, which blanks
		// everything.
		if(nNumber >= 0)
		{
			// One digit, for example 7: m_goFirst shows 7 and the other seven digit slots and both
			// commas are blank. Zero takes this branch too and shows a single 0.
			if(nNumber.ToString().Length == 1)
			{
				if(m_goEighth != null)
				{
					m_goEighth.renderer.material.SetTexture("_MainTex", m_textureBlank);
				}
				
				if(m_goSeventh != null)
				{
					m_goSeventh.renderer.material.SetTexture("_MainTex", m_textureBlank);
				}
				
				if(m_goSixth != null)
				{
					m_goSixth.renderer.material.SetTexture("_MainTex", m_textureBlank);
				}
				
				if(m_goFifth != null)
				{
					m_goFifth.renderer.material.SetTexture("_MainTex", m_textureBlank);
				}
				
				if(m_goFourth != null)
				{
					m_goFourth.renderer.material.SetTexture("_MainTex", m_textureBlank);
				}
				
				if(m_goThird != null)
				{
					m_goThird.renderer.material.SetTexture("_MainTex", m_textureBlank);
				}
				
				if(m_goSecond != null)
				{
					m_goSecond.renderer.material.SetTexture("_MainTex", m_textureBlank);
				}
				
				if(m_goFirst != null)
				{
					// Parsing the one-character string turns the digit character back into a value
					// from 0 to 9, so getNumberTexture always gets a value it has a texture for.
					m_goFirst.renderer.material.SetTexture("_MainTex", getNumberTexture(int.Parse(nNumber.ToString()[0].ToString())));
				}
				
				if(m_goComa_1 != null)
				{
					m_goComa_1.renderer.material.SetTexture("_MainTex", m_textureBlank);
				}
				
				if(m_goComa_2 != null)
				{
					m_goComa_2.renderer.material.SetTexture("_MainTex", m_textureBlank);
				}
			}
			else if(nNumber.ToString().Length == 2)
			{
				if(m_goEighth != null)
				{
					m_goEighth.renderer.material.SetTexture("_MainTex", m_textureBlank);
				}
				
				if(m_goSeventh != null)
				{
					m_goSeventh.renderer.material.SetTexture("_MainTex", m_textureBlank);
				}
				
				if(m_goSixth != null)
				{
					m_goSixth.renderer.material.SetTexture("_MainTex", m_textureBlank);
				}
				
				if(m_goFifth != null)
				{
					m_goFifth.renderer.material.SetTexture("_MainTex", m_textureBlank);
				}
				
				if(m_goFourth != null)
				{
					m_goFourth.renderer.material.SetTexture("_MainTex", m_textureBlank);
				}
				
				if(m_goThird != null)
				{
					m_goThird.renderer.material.SetTexture("_MainTex", m_textureBlank);
				}
				
				if(m_goSecond != null)
				{
					// Two digits, for example 42: m_goSecond gets character 0 ('4') and m_goFirst
					// gets character 1 ('2'), with all higher slots blank.
					m_goSecond.renderer.material.SetTexture("_MainTex", getNumberTexture(int.Parse(nNumber.ToString()[0].ToString())));
				}
				
				if(m_goFirst != null)
				{
					m_goFirst.renderer.material.SetTexture("_MainTex", getNumberTexture(int.Parse(nNumber.ToString()[1].ToString())));
				}
				
				if(m_goComa_1 != null)
				{
					m_goComa_1.renderer.material.SetTexture("_MainTex", m_textureBlank);
				}
				
				if(m_goComa_2 != null)
				{
					m_goComa_2.renderer.material.SetTexture("_MainTex", m_textureBlank);
				}
			}
			else if(nNumber.ToString().Length == 3)
			{
				if(m_goEighth != null)
				{
					m_goEighth.renderer.material.SetTexture("_MainTex", m_textureBlank);
				}
				
				if(m_goSeventh != null)
				{
					m_goSeventh.renderer.material.SetTexture("_MainTex", m_textureBlank);
				}
				
				if(m_goSixth != null)
				{
					m_goSixth.renderer.material.SetTexture("_MainTex", m_textureBlank);
				}
				
				if(m_goFifth != null)
				{
					m_goFifth.renderer.material.SetTexture("_MainTex", m_textureBlank);
				}
				
				if(m_goFourth != null)
				{
					m_goFourth.renderer.material.SetTexture("_MainTex", m_textureBlank);
				}
				
				if(m_goThird != null)
				{
					// Three digits, for example 305: m_goThird shows 3, m_goSecond 0 and m_goFirst
					// 5. This is the longest number drawn with no comma.
					m_goThird.renderer.material.SetTexture("_MainTex", getNumberTexture(int.Parse(nNumber.ToString()[0].ToString())));
				}
				
				if(m_goSecond != null)
				{
					m_goSecond.renderer.material.SetTexture("_MainTex", getNumberTexture(int.Parse(nNumber.ToString()[1].ToString())));
				}
				
				if(m_goFirst != null)
				{
					m_goFirst.renderer.material.SetTexture("_MainTex", getNumberTexture(int.Parse(nNumber.ToString()[2].ToString())));
				}
				
				if(m_goComa_1 != null)
				{
					m_goComa_1.renderer.material.SetTexture("_MainTex", m_textureBlank);
				}
				
				if(m_goComa_2 != null)
				{
					m_goComa_2.renderer.material.SetTexture("_MainTex", m_textureBlank);
				}
			}
			else if(nNumber.ToString().Length == 4)
			{
				if(m_goEighth != null)
				{
					m_goEighth.renderer.material.SetTexture("_MainTex", m_textureBlank);
				}
				
				if(m_goSeventh != null)
				{
					m_goSeventh.renderer.material.SetTexture("_MainTex", m_textureBlank);
				}
				
				if(m_goSixth != null)
				{
					m_goSixth.renderer.material.SetTexture("_MainTex", m_textureBlank);
				}
				
				if(m_goFifth != null)
				{
					m_goFifth.renderer.material.SetTexture("_MainTex", m_textureBlank);
				}
				
				if(m_goFourth != null)
				{
					// Four digits, for example 1234: m_goFourth through m_goFirst show 1, 2, 3, 4.
					// From this length on m_goComa_1 carries the comma texture.
					m_goFourth.renderer.material.SetTexture("_MainTex", getNumberTexture(int.Parse(nNumber.ToString()[0].ToString())));
				}
				
				if(m_goThird != null)
				{
					m_goThird.renderer.material.SetTexture("_MainTex", getNumberTexture(int.Parse(nNumber.ToString()[1].ToString())));
				}
				
				if(m_goSecond != null)
				{
					m_goSecond.renderer.material.SetTexture("_MainTex", getNumberTexture(int.Parse(nNumber.ToString()[2].ToString())));
				}
				
				if(m_goFirst != null)
				{
					m_goFirst.renderer.material.SetTexture("_MainTex", getNumberTexture(int.Parse(nNumber.ToString()[3].ToString())));
				}
				
				if(m_goComa_1 != null)
				{
					// The first comma appears from four digits onward, and m_goComa_2 stays blank
					// until the number reaches seven digits.
					m_goComa_1.renderer.material.SetTexture("_MainTex", m_textureComa);
				}
				
				if(m_goComa_2 != null)
				{
					m_goComa_2.renderer.material.SetTexture("_MainTex", m_textureBlank);
				}
			}
			else if(nNumber.ToString().Length == 5)
			{
				if(m_goEighth != null)
				{
					m_goEighth.renderer.material.SetTexture("_MainTex", m_textureBlank);
				}
				
				if(m_goSeventh != null)
				{
					m_goSeventh.renderer.material.SetTexture("_MainTex", m_textureBlank);
				}
				
				if(m_goSixth != null)
				{
					m_goSixth.renderer.material.SetTexture("_MainTex", m_textureBlank);
				}
				
				if(m_goFifth != null)
				{
					// Five digits, for example 12345: m_goFifth 1, m_goFourth 2, m_goThird 3,
					// m_goSecond 4, m_goFirst 5, with one comma shown.
					m_goFifth.renderer.material.SetTexture("_MainTex", getNumberTexture(int.Parse(nNumber.ToString()[0].ToString())));
				}
				
				if(m_goFourth != null)
				{
					m_goFourth.renderer.material.SetTexture("_MainTex", getNumberTexture(int.Parse(nNumber.ToString()[1].ToString())));
				}
				
				if(m_goThird != null)
				{
					m_goThird.renderer.material.SetTexture("_MainTex", getNumberTexture(int.Parse(nNumber.ToString()[2].ToString())));
				}
				
				if(m_goSecond != null)
				{
					m_goSecond.renderer.material.SetTexture("_MainTex", getNumberTexture(int.Parse(nNumber.ToString()[3].ToString())));
				}
				
				if(m_goFirst != null)
				{
					m_goFirst.renderer.material.SetTexture("_MainTex", getNumberTexture(int.Parse(nNumber.ToString()[4].ToString())));
				}
				
				if(m_goComa_1 != null)
				{
					m_goComa_1.renderer.material.SetTexture("_MainTex", m_textureComa);
				}
				
				if(m_goComa_2 != null)
				{
					m_goComa_2.renderer.material.SetTexture("_MainTex", m_textureBlank);
				}
			}
			else if(nNumber.ToString().Length == 6)
			{
				if(m_goEighth != null)
				{
					m_goEighth.renderer.material.SetTexture("_MainTex", m_textureBlank);
				}
				
				if(m_goSeventh != null)
				{
					m_goSeventh.renderer.material.SetTexture("_MainTex", m_textureBlank);
				}
				
				if(m_goSixth != null)
				{
					// Six digits, for example 999999: m_goSixth through m_goFirst each show 9, and
					// only the first comma is shown.
					m_goSixth.renderer.material.SetTexture("_MainTex", getNumberTexture(int.Parse(nNumber.ToString()[0].ToString())));
				}
				
				if(m_goFifth != null)
				{
					m_goFifth.renderer.material.SetTexture("_MainTex", getNumberTexture(int.Parse(nNumber.ToString()[1].ToString())));
				}
				
				if(m_goFourth != null)
				{
					m_goFourth.renderer.material.SetTexture("_MainTex", getNumberTexture(int.Parse(nNumber.ToString()[2].ToString())));
				}
				
				if(m_goThird != null)
				{
					m_goThird.renderer.material.SetTexture("_MainTex", getNumberTexture(int.Parse(nNumber.ToString()[3].ToString())));
				}
				
				if(m_goSecond != null)
				{
					m_goSecond.renderer.material.SetTexture("_MainTex", getNumberTexture(int.Parse(nNumber.ToString()[4].ToString())));
				}
				
				if(m_goFirst != null)
				{
					m_goFirst.renderer.material.SetTexture("_MainTex", getNumberTexture(int.Parse(nNumber.ToString()[5].ToString())));
				}
				
				if(m_goComa_1 != null)
				{
					m_goComa_1.renderer.material.SetTexture("_MainTex", m_textureComa);
				}
				
				if(m_goComa_2 != null)
				{
					m_goComa_2.renderer.material.SetTexture("_MainTex", m_textureBlank);
				}
			}
			else if(nNumber.ToString().Length == 7)
			{
				if(m_goEighth != null)
				{
					m_goEighth.renderer.material.SetTexture("_MainTex", m_textureBlank);
				}
				
				if(m_goSeventh != null)
				{
					m_goSeventh.renderer.material.SetTexture("_MainTex", getNumberTexture(int.Parse(nNumber.ToString()[0].ToString())));
				}
				
				if(m_goSixth != null)
				{
					m_goSixth.renderer.material.SetTexture("_MainTex", getNumberTexture(int.Parse(nNumber.ToString()[1].ToString())));
				}
				
				if(m_goFifth != null)
				{
					m_goFifth.renderer.material.SetTexture("_MainTex", getNumberTexture(int.Parse(nNumber.ToString()[2].ToString())));
				}
				
				if(m_goFourth != null)
				{
					m_goFourth.renderer.material.SetTexture("_MainTex", getNumberTexture(int.Parse(nNumber.ToString()[3].ToString())));
				}
				
				if(m_goThird != null)
				{
					m_goThird.renderer.material.SetTexture("_MainTex", getNumberTexture(int.Parse(nNumber.ToString()[4].ToString())));
				}
				
				if(m_goSecond != null)
				{
					m_goSecond.renderer.material.SetTexture("_MainTex", getNumberTexture(int.Parse(nNumber.ToString()[5].ToString())));
				}
				
				if(m_goFirst != null)
				{
					m_goFirst.renderer.material.SetTexture("_MainTex", getNumberTexture(int.Parse(nNumber.ToString()[6].ToString())));
				}
				
				if(m_goComa_1 != null)
				{
					// From seven digits on, both comma slots show the comma texture.
					m_goComa_1.renderer.material.SetTexture("_MainTex", m_textureComa);
				}
				
				if(m_goComa_2 != null)
				{
					// Second comma, shown only for seven- and eight-digit numbers.
					m_goComa_2.renderer.material.SetTexture("_MainTex", m_textureComa);
				}
			}
			else if(nNumber.ToString().Length == 8)
			{
				if(m_goEighth != null)
				{
					// Eight digits, for example 12345678: m_goEighth shows 1 down to m_goFirst
					// showing 8, so the largest value drawn is 99999999. A number of nine or more
					// digits matches no branch and leaves every slot with its previous texture.
					m_goEighth.renderer.material.SetTexture("_MainTex", getNumberTexture(int.Parse(nNumber.ToString()[0].ToString())));
				}
				
				if(m_goSeventh != null)
				{
					m_goSeventh.renderer.material.SetTexture("_MainTex", getNumberTexture(int.Parse(nNumber.ToString()[1].ToString())));
				}
				
				if(m_goSixth != null)
				{
					m_goSixth.renderer.material.SetTexture("_MainTex", getNumberTexture(int.Parse(nNumber.ToString()[2].ToString())));
				}
				
				if(m_goFifth != null)
				{
					m_goFifth.renderer.material.SetTexture("_MainTex", getNumberTexture(int.Parse(nNumber.ToString()[3].ToString())));
				}
				
				if(m_goFourth != null)
				{
					m_goFourth.renderer.material.SetTexture("_MainTex", getNumberTexture(int.Parse(nNumber.ToString()[4].ToString())));
				}
				
				if(m_goThird != null)
				{
					m_goThird.renderer.material.SetTexture("_MainTex", getNumberTexture(int.Parse(nNumber.ToString()[5].ToString())));
				}
				
				if(m_goSecond != null)
				{
					m_goSecond.renderer.material.SetTexture("_MainTex", getNumberTexture(int.Parse(nNumber.ToString()[6].ToString())));
				}
				
				if(m_goFirst != null)
				{
					m_goFirst.renderer.material.SetTexture("_MainTex", getNumberTexture(int.Parse(nNumber.ToString()[7].ToString())));
				}
				
				if(m_goComa_1 != null)
				{
					m_goComa_1.renderer.material.SetTexture("_MainTex", m_textureComa);
				}
				
				if(m_goComa_2 != null)
				{
					m_goComa_2.renderer.material.SetTexture("_MainTex", m_textureComa);
				}
			}
		}
		else
		{
			// Negative case: clears all eight digit slots and both commas but leaves m_goExtra as
			// it was. The -1 set by Hide lands here on every frame.
			if(m_goEighth != null)
			{
				m_goEighth.renderer.material.SetTexture("_MainTex", m_textureBlank);
			}
			
			if(m_goSeventh != null)
			{
				m_goSeventh.renderer.material.SetTexture("_MainTex", m_textureBlank);
			}
			
			if(m_goSixth != null)
			{
				m_goSixth.renderer.material.SetTexture("_MainTex", m_textureBlank);
			}
			
			if(m_goFifth != null)
			{
				m_goFifth.renderer.material.SetTexture("_MainTex", m_textureBlank);
			}
			
			if(m_goFourth != null)
			{
				m_goFourth.renderer.material.SetTexture("_MainTex", m_textureBlank);
			}
			
			if(m_goThird != null)
			{
				m_goThird.renderer.material.SetTexture("_MainTex", m_textureBlank);
			}
			
			if(m_goSecond != null)
			{
				m_goSecond.renderer.material.SetTexture("_MainTex", m_textureBlank);
			}
			
			if(m_goFirst != null)
			{
				m_goFirst.renderer.material.SetTexture("_MainTex", m_textureBlank);
			}
			
			if(m_goComa_1 != null)
			{
				m_goComa_1.renderer.material.SetTexture("_MainTex", m_textureBlank);
			}
			
			if(m_goComa_2 != null)
			{
				m_goComa_2.renderer.material.SetTexture("_MainTex", m_textureBlank);
			}
		}
	}
	
	/// <summary>
	/// Blanks every slot, m_goExtra included, at once instead of waiting for the next frame.
	/// </summary>
	public void Hide()
	{
		// Setting -1 makes the per-frame redraw take the negative branch, so the digits stay blank
		// until Show or a caller sets a non-negative value.
		m_nNumber = -1;
		if(m_goFirst != null)
		{
			m_goFirst.renderer.material.SetTexture("_MainTex", m_textureBlank);
		}
		if(m_goSecond != null)
		{
			m_goSecond.renderer.material.SetTexture("_MainTex", m_textureBlank);
		}
		if(m_goThird != null)
		{
			m_goThird.renderer.material.SetTexture("_MainTex", m_textureBlank);
		}
		if(m_goFourth != null)
		{
			m_goFourth.renderer.material.SetTexture("_MainTex", m_textureBlank);
		}
		if(m_goFifth != null)
		{
			m_goFifth.renderer.material.SetTexture("_MainTex", m_textureBlank);
		}
		if(m_goSixth != null)
		{
			m_goSixth.renderer.material.SetTexture("_MainTex", m_textureBlank);
		}
		if(m_goSeventh != null)
		{
			m_goSeventh.renderer.material.SetTexture("_MainTex", m_textureBlank);
		}
		if(m_goEighth != null)
		{
			m_goEighth.renderer.material.SetTexture("_MainTex", m_textureBlank);
		}
		if(m_goComa_1 != null)
		{
			m_goComa_1.renderer.material.SetTexture("_MainTex", m_textureBlank);
		}
		if(m_goComa_2 != null)
		{
			m_goComa_2.renderer.material.SetTexture("_MainTex", m_textureBlank);
		}
		// Only Hide and Show write to m_goExtra, so it stays blank until Show is called.
		if(m_goExtra != null)
		{
			m_goExtra.renderer.material.SetTexture("_MainTex", m_textureBlank);
		}
	}
	
	/// <summary>
	/// Stores the value and turns on the extra slot. The digits themselves change on the next
	/// Update, since setNumberTexture is not called here.
	/// </summary>
	public void Show(int nSetNum)
	{
		m_nNumber = nSetNum;
		if(m_goExtra != null)
		{
			m_goExtra.renderer.material.SetTexture("_MainTex", m_textureExtra);
		}
	}
	
	/// <summary>
	/// Returns the texture for a value from 0 to 9, or null for any other value. Callers only pass
	/// single parsed digits.
	/// </summary>
	Texture2D getNumberTexture(int nNumber)
	{
		Texture2D retTexture = null;
		
		if(nNumber == 0)
		{
			retTexture = m_textureZero;
		}
		else if(nNumber == 1)
		{
			retTexture = m_textureOne;
		}
		else if(nNumber == 2)
		{
			retTexture = m_textureTwo;
		}
		else if(nNumber == 3)
		{
			retTexture = m_textureThree;
		}
		else if(nNumber == 4)
		{
			retTexture = m_textureFour;
		}
		else if(nNumber == 5)
		{
			retTexture = m_textureFive;
		}
		else if(nNumber == 6)
		{
			retTexture = m_textureSix;
		}
		else if(nNumber == 7)
		{
			retTexture = m_textureSeven;
		}
		else if(nNumber == 8)
		{
			retTexture = m_textureEight;
		}
		else if(nNumber == 9)
		{
			retTexture = m_textureNine;
		}
		
		return retTexture;
	}
}
