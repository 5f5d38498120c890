/*
 * Plays the game's sounds through two sources. Start loops the background clip at the volume saved
 * under BgmVolume. Each public play method plays one effect clip once on the second source, scaled
 * by the volume saved under SeVolume.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    //背景音乐和音效各用一个音源
    public AudioSource bgmSource;
    public AudioSource seSource;

    //背景音乐
    public AudioClip bgm;
    //音效
    public AudioClip eatCatSE;
    public AudioClip loseCatSE;
    public AudioClip becomeBigSE;
    public AudioClip destroyMonsterSE;
    public AudioClip blueMonsterStartSE;
    public AudioClip blueMonsterAttackSE;
    public AudioClip redMonsterAttackSE;
    public AudioClip yellowMonsterAttackSE;

    void Start()
    {
        //音量取自音量滑块保存的值
        bgmSource.clip = bgm;
        bgmSource.loop = true;
        // The volume is read only once, in Start, so a setting saved later does not change the
        // music that is already playing.
        bgmSource.volume = PlayerPrefs.GetFloat("BgmVolume");
        bgmSource.Play();
    }

    void PlaySE(AudioClip clip)
    {
        // The volume is read again on every call, so effects follow the latest saved setting at
        // once.
        seSource.PlayOneShot(clip, PlayerPrefs.GetFloat("SeVolume"));
    }

    public void playEatCatSE() { PlaySE(eatCatSE); }
    public void playLoseCatSE() { PlaySE(loseCatSE); }
    public void playBecomeBigSE() { PlaySE(becomeBigSE); }
    public void playDestroyMonsterSE() { PlaySE(destroyMonsterSE); }
    public void playBlueMonsterStartSE() { PlaySE(blueMonsterStartSE); }
    public void playBlueMonsterAttackSE() { PlaySE(blueMonsterAttackSE); }
    public void playRedMonsterAttackSE() { PlaySE(redMonsterAttackSE); }
    public void playYellowMonsterAttackSE() { PlaySE(yellowMonsterAttackSE); }
}
