/*
 * Shows the starter pack time left as hours and minutes, refreshed each second, and hides itself
 * when the three-day window ends or the pack is bought. It is also hidden at Start when the device
 * has no network reachability. OnEnable runs before Start, so the countdown has already started by
 * then and stops along with the object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class StarterPackBanner : MonoBehaviour
{
    [SerializeField] TextMeshProUGUI starterPackTimer;

    void Start()
    {
        //If no internet can be claimed, gameObject is disabled
        gameObject.SetActive(Application.internetReachability != NetworkReachability.NotReachable);
    }

    void OnEnable()
    {
        StartCoroutine(UpdateStarterPackTime());
    }

    IEnumerator UpdateStarterPackTime()
    {
        DateTime startPackTimer = PlayerData.starterPackFirstDay.AddDays(3);
        // Hours are whole hours left and can exceed two digits; 50 h 7 m shows as 50H 07m.
        while (startPackTimer.Subtract(DateTime.UtcNow).TotalSeconds > 0 && !PlayerData.buyStarterPack)
        {
           starterPackTimer.text = ((int)startPackTimer.Subtract(DateTime.UtcNow).TotalHours).ToString("00") + "<size= 25>H </size>" + 
            startPackTimer.Subtract(DateTime.UtcNow).Minutes.ToString("00") + "<size= 25>m</size>" ;
            yield return new WaitForSeconds(1);
        }
        // una vez termine su tiempo el banner se desactiva
        this.gameObject.SetActive(false);
    }
}
