/*
 * Shows a loading screen for the Gameplay scene. Each run shows one of two panels, UseGun or
 * UpgradeRobot, then starts the async load and mirrors its progress in the image's fill amount.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using ChartboostSDK;
using System.Collections.Generic;

public class loadingbar : MonoBehaviour
{
    public GameObject UpgradeRobot;
    public GameObject UseGun;

    private RectTransform rectComponent;
    private Image imageComp;
    public float speed;
    private AsyncOperation asych;

    // Use this for initialization
    IEnumerator Start()
    {
        // The stored flag flips every run, so consecutive loads alternate panels; an unset key
        // reads as zero.
        if (PlayerPrefs.GetInt("swither") == 0)
        {
            PlayerPrefs.SetInt("swither", 1);
            UseGun.SetActive(true);
            UpgradeRobot.SetActive(false);
        }
        else
        {
            PlayerPrefs.SetInt("swither", 0);
            UseGun.SetActive(false);
            UpgradeRobot.SetActive(true);
        }

        asych = Application.LoadLevelAsync("Gameplay");
        rectComponent = GetComponent<RectTransform>();
        imageComp = rectComponent.GetComponent<Image>();
        imageComp.fillAmount = 0;

        yield return asych;
    }

    // Update is called once per frame
    void Update()
    {
        if (imageComp.fillAmount != 1)
        {
            imageComp.fillAmount = asych.progress;

        }
        else
        {
            // A bar that reaches exactly one drops to zero, then takes progress again next frame.
            imageComp.fillAmount = 0;
        }

    }
}
