using UnityEngine;

/// <summary>
/// Sound sources set in the inspector; PlayBGM switches between the menu and the level music.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public AudioSource audioSource_logo;
    public AudioSource audioSource_Button;
    public AudioSource audioSource_progressStar;
    public AudioSource audioSource_star;
    public AudioSource audioSource_win;
    public AudioSource audioSource_fail;
    public AudioSource audioSource_fireRunOut;
    public AudioSource audioSource_menuBGM;
    public AudioSource audioSource_gameBGM;

    /// <summary>
    /// 0 plays the menu music, 1 the level music; the other one stops.
    /// </summary>
    public void PlayBGM(int i)
    {
        AudioSource play = i == 0 ? audioSource_menuBGM : audioSource_gameBGM;
        AudioSource stop = i == 0 ? audioSource_gameBGM : audioSource_menuBGM;
        stop.Stop();
        play.loop = true;
        play.Play();
    }
}
