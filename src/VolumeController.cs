using UnityEngine;
using UnityEngine.UI;

public class VolumeController : MonoBehaviour
{
    // 关联滑块脚本
    public Slider bgmSlider;
    public Slider seSlider;
    // Start is called before the first frame update
    void Start()
    {

        bgmSlider.value = PlayerPrefs.GetFloat("BgmVolume");
        seSlider.value = PlayerPrefs.GetFloat("SeVolume");
    }

    // Update is called once per frame
    void Update()
    {
        PlayerPrefs.SetFloat("BgmVolume", bgmSlider.value);
        PlayerPrefs.SetFloat("SeVolume", seSlider.value);
    }
}
