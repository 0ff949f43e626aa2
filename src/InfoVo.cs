/*
 * Keeps the player's saved progress and settings behind one lazily created instance. Money, gold,
 * level, music volume and per-level score and distance are read from and written to PlayerPrefs on
 * each access, so they persist between sessions. The slider and first-run flag live only in
 * memory.
 */
using UnityEngine;

public class InfoVo
{
    private static InfoVo instance;
    private UISlider[] m_slider = new UISlider[1];

    private bool m_first = true;
    public InfoVo()
    { }

    public static InfoVo Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new InfoVo();
            }
            return instance;
        }

    }

    public int money
    {
        get { return PlayerPrefs.GetInt("Money"); }
        set { PlayerPrefs.SetInt("Money", value); }
    }

    public int gold
    {
        get { return PlayerPrefs.GetInt("Gold"); }
        set { PlayerPrefs.SetInt("Gold", value); }
    }

    public int Level
    {
        get { return PlayerPrefs.GetInt("Level"); }
        set { PlayerPrefs.SetInt("Level", value); }
    }

    public UISlider Slider
    {
        set { m_slider[0] = value; }
        get { return m_slider[0]; }
    }

    public bool First
    {
        set { m_first = value; }
        get { return m_first; }
    }

    public float MusicPower
    {
        set { PlayerPrefs.SetFloat("MusicPower", value); }
        get
        {
            // A stored value below 0.001, including the 0 that PlayerPrefs returns for a missing
            // key, counts as unset. The getter then saves and returns 0.5, so setting the volume
            // to 0 reads back as 0.5.
            if (PlayerPrefs.GetFloat("MusicPower") < 0.001)
            {
                PlayerPrefs.SetFloat("MusicPower", 0.5f);
                return 0.5f;
            }
            return PlayerPrefs.GetFloat("MusicPower");
        }
    }

    public int BestScore(int lvl)
    {
        // Each level has its own key: level 3 reads "Lvl3", and a level never saved yields 0.
        return PlayerPrefs.GetInt(string.Format("Lvl{0}", lvl));
    }

    public void SetBestScore(int lvl, int score)
    {
        PlayerPrefs.SetInt(string.Format("Lvl{0}", lvl), score);
    }

    public int BestDistance(int lvl)
    {
        return PlayerPrefs.GetInt(string.Format("Distance{0}", lvl));
    }

    /// <summary>
    /// Writes the "Distance{lvl}" key read by BestDistance, replacing the stored value without
    /// comparing it.
    /// </summary>
    public void SetDistance(int lvl, int dis)
    {
        PlayerPrefs.SetInt(string.Format("Distance{0}", lvl), dis);
    }   
}
