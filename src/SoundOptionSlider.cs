/*
 * Binds two UI sliders to the background-music and effect volumes. OnEnable loads the saved values
 * into the fields and sliders, the bgmVolume and effectVolume callbacks apply each change to an
 * AudioController category and keep it, and OnDisable saves the kept values back. setVolume
 * reapplies the saved values without touching the sliders.
 */
using UnityEngine;
using UnityEngine.UI;
public class SoundOptionSlider : MonoBehaviour
{
    public UISlider mBgmSlider;
    public UISlider mEffectSlider;

    /// <summary>
    /// Last values applied from the sliders; OnDisable saves them through PlayerPrefsManager.
    /// </summary>
    private float mBgmVolume = 1f;
    private float mEffectVolume = 1f;

    // Use this for initialization
    void Start()
    {

    }

    void OnEnable()
    {
        var bgmVolume = PlayerPrefsManager.getPrefsFloat("bgm_volume");
        var effectVolume = PlayerPrefsManager.getPrefsFloat("effect_volume");

        mBgmVolume = bgmVolume;
        mEffectVolume = effectVolume;

        mBgmSlider.value = bgmVolume;
        mEffectSlider.value = effectVolume;
    }

    void OnDisable()
    {
        saveVolumeData();
    }


    /// <summary>
    /// Reapplies the saved volumes to the audio categories without changing the sliders or the
    /// fields.
    /// </summary>
    public void setVolume()
    {
        var bgmVolume = PlayerPrefsManager.getPrefsFloat("bgm_volume");
        var effectVolume = PlayerPrefsManager.getPrefsFloat("effect_volume");

        // 기존 사용자가 사운드 볼륨값을 수정해놓고 접속한 경우		
        AudioController.SetCategoryVolume("Bgm", bgmVolume);
        bindEffectVolume(effectVolume);
    }

    public void saveVolumeData()
    {
        PlayerPrefsManager.setPrefsFloat("bgm_volume", mBgmVolume);
        PlayerPrefsManager.setPrefsFloat("effect_volume", mEffectVolume);
    }

    // 배경음 볼륨 조절 바인딩
    public void bgmVolume(float value)
    {
        if (mBgmVolume <= 0f && value > 0f)
        {
            // OFF 상태에서 ON으로 전환될 경우 배경음 플레이
            AudioController.SetCategoryVolume("Bgm", value);
            AudioController.PlayMusic("BGM_main", 1f, 0f, 0f);
        }

        // Updated after the check above, so that check sees the previous volume.
        mBgmVolume = value; 
        AudioController.SetCategoryVolume("Bgm", value);
    }

    // 이펙트 음 볼륨 조절 바인딩
    public void effectVolume(float value)
    {
        mEffectVolume = value;
        bindEffectVolume(value);
    }

    private static void bindEffectVolume(float value)
    {
        AudioController.SetCategoryVolume("Effect", value);
    }

    public void ReleaseSound()
    {
        var instance = MonoSingleton<StartMain>.Instance;
        instance.PlayEffect("gold_get");
    }
}
