/*
 * Shows short animated text messages on GUIText objects: a pool of info lines that slide left and
 * fade, plus a numbers notice and a quads notice that each fade in and then out while drifting
 * upward. Awake caches the GUIText components. Start copies each object's starting position, color
 * and font size into a Data record and blanks the text. Public calls (NewInfo, NumbersChanged,
 * MoreQuads) mark a slot busy and set its text. Each frame, Update animates the busy slots, and
 * when an animation ends it restores the copied values and marks the slot free again.
 */
using UnityEngine;

public class AdditionalInfosController : MonoBehaviour {

    public GameObject[] infoObj;    
    private GUIText[] info_text;
    /// <summary>
    /// Per-slot record holding the values copied in Start that the reset methods restore, a busy
    /// flag (free is false while animating) and the alpha target to_a used by the fade-in/fade-out
    /// cycle.
    /// </summary>
    struct Data {
        public Vector3 position;
        public int font_size;
        public float font_size_mod;
        public Color color;
        public string text;
        public bool free;
        public float to_a;
    };

    private Data[] info_text_data;
    private int info_text_num;

    public GameObject objNumbers;
    private GUIText numbers_text;
    private Data numbers_text_data;

    public GameObject objQuads;
    private GUIText quads_text;
    private Data quads_text_data;

    void Awake()
    {
        // The pool size equals the number of assigned info objects; an empty array gives no slots,
        // so NewInfo then shows nothing.
        info_text_num = infoObj.Length;        
        info_text = new GUIText[info_text_num];
        info_text_data = new Data[info_text_num];

        for (int i = 0; i < info_text_num; ++i )
        {
            info_text[i] = infoObj[i].GetComponent<GUIText>(); 
        }

        numbers_text = objNumbers.GetComponent<GUIText>();
        quads_text = objQuads.GetComponent<GUIText>();
    }

	// Use this for initialization
	void Start () {
        for (int i = 0; i < info_text_num; ++i)
        {
            info_text[i].text = string.Empty;
            info_text_data[i].position = infoObj[i].transform.position;
            info_text_data[i].font_size = info_text[i].fontSize;
            info_text_data[i].color = info_text[i].color;
            info_text_data[i].free = true;
        }

        numbers_text_data = new Data();
        numbers_text_data.position = objNumbers.transform.position;
        // The text authored on the object is kept here for every later NumbersChanged call, and
        // the visible text is then cleared.
        numbers_text_data.text = numbers_text.text;
        numbers_text_data.color = numbers_text.color;
        // The stored color has zero alpha, so after a reset the notice stays invisible until
        // NumbersChanged fades it in again.
        numbers_text_data.color.a = 0;
        numbers_text_data.font_size = numbers_text.fontSize;
        numbers_text_data.font_size_mod = numbers_text_data.font_size;
        numbers_text_data.free = true;
        numbers_text.text = string.Empty;

        quads_text_data = new Data();
        quads_text_data.position = objQuads.transform.position;
        quads_text_data.text = quads_text.text;
        quads_text_data.color = quads_text.color;
        quads_text_data.color.a = 0;
        quads_text_data.font_size = quads_text.fontSize;
        quads_text_data.font_size_mod = quads_text_data.font_size;
        quads_text_data.free = true;
        quads_text.text = string.Empty;
    }
	
	// Update is called once per frame
	void Update () {
        UpdateInfoText();
        UpdateNumbersChanged();
        UpdateMoreQuads();
	}

    public void NewInfo(string text)
    {
        NewInfo(text, Color.green);
    }

    public void NewInfo(string text, Color c)
    {
        // Takes the first free slot in array order; if every slot is busy, the message is dropped
        // without any effect.
        for (int i = 0; i < info_text_num; ++i)
        {
            if (info_text_data[i].free)
            {
                info_text_data[i].free = false;
                info_text[i].text = text;
                info_text[i].color = c;
                return;
            }
        }
    }

    void UpdateInfoText()
    {
        for (int i = 0; i < info_text_num; ++i)
        {
            if (info_text_data[i].free) continue;

            // Slides left at 0.2 units per second and loses one full alpha per second; e.g. a slot
            // starting at x = 1.0 drops below 0.8 and resets after about one second.
            Vector3 p = infoObj[i].transform.position;
            p.x -= Time.deltaTime * .2f;
            Color c = info_text[i].color;
            c.a -= Time.deltaTime;
            info_text[i].color = c;

            // The reset depends only on position, not on alpha; a slot that starts at or below x =
            // 0.8 resets on its first frame.
            if (p.x < 0.8f)
            {
                ResetInfoText(i);
            }
            else
            {
                infoObj[i].transform.position = p;
            }
            
        }
    }

    /// <summary>
    /// Returns the slot to the position, empty text and color copied in Start, so the next NewInfo
    /// starts from the original place.
    /// </summary>
    void ResetInfoText(int index)
    {
        infoObj[index].transform.position = info_text_data[index].position;
        info_text[index].text = string.Empty;
        info_text[index].color = info_text_data[index].color;
        info_text_data[index].free = true;
    }

    public void NumbersChanged()
    {
        Color c = numbers_text.color;
        // The fade-in starts from transparent; calling this again while the notice is active
        // restarts the cycle from zero.
        c.a = 0;
        numbers_text.color = c;
        numbers_text.text = numbers_text_data.text;  
        numbers_text_data.free = false;
        numbers_text_data.to_a = 1.0f;
    }

    void UpdateNumbersChanged()
    {
        if (numbers_text_data.free) return;

        // change color
        Color c = numbers_text.color;
        // to_a is 1 while fading in and becomes 0 once alpha reaches 1, so alpha climbs, is
        // clamped to 1, then falls; at one alpha per second each direction takes about a second.
        if (c.a < numbers_text_data.to_a)
        {
            c.a += Time.deltaTime;
        }
        else c.a -= Time.deltaTime;

        if (c.a >= 1.0f )
        {
            numbers_text_data.to_a = 0f;
            c.a = 1;
        }
        // Reaching zero on the way down ends the animation and restores the stored values;
        // returning here skips writing the color and moving the object.
        if (c.a <= 0)
        {
            ResetNumbersChanged();
            return;
        }

        numbers_text.color = c;

        // change position
        Vector3 p = objNumbers.transform.position;
        // The numbers notice drifts up and slightly right; the quads notice below drifts up and
        // slightly left.
        p.y += Time.deltaTime * 0.05f;
        p.x += Time.deltaTime * 0.01f;
        objNumbers.transform.position = p;
    }

    void ResetNumbersChanged()
    {
        objNumbers.transform.position = numbers_text_data.position;
        numbers_text.color = numbers_text_data.color;
        numbers_text_data.font_size_mod = numbers_text_data.font_size;
        numbers_text.text = string.Empty;
        numbers_text_data.free = true;
    }

    public void MoreQuads(int num)
    {
        Color c = quads_text.color;
        c.a = 0;
        quads_text.color = c;
        // The message is built from num, so the authored quads text stored in Start is not shown
        // here.
        quads_text.text = "Find " + num.ToString() + " quads!";
        quads_text_data.free = false;
        quads_text_data.to_a = 1.0f;
    }

    void UpdateMoreQuads()
    {
        if (quads_text_data.free) return;

        // change color
        Color c = quads_text.color;
        if (c.a < quads_text_data.to_a)
        {
            c.a += Time.deltaTime;
        }
        else c.a -= Time.deltaTime;

        if (c.a >= 1.0f)
        {
            quads_text_data.to_a = 0f;
            c.a = 1;
        }
        if (c.a <= 0)
        {
            ResetMoreQuads();
            return;
        }

        quads_text.color = c;

        // change position
        Vector3 p = objQuads.transform.position;
        p.y += Time.deltaTime * 0.05f;
        p.x -= Time.deltaTime * 0.01f;
        objQuads.transform.position = p;
    }

    void ResetMoreQuads()
    {
        objQuads.transform.position = quads_text_data.position;
        quads_text.color = quads_text_data.color;
        quads_text_data.font_size_mod = quads_text_data.font_size;
        quads_text.text = string.Empty;
        quads_text_data.free = true;
    }
    
}
