using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

/// <summary>
/// Home-screen countdown for the winner offer, working like the starter-pack banner but with its
/// own start day and purchase flag.
/// </summary>
public class WinnerOfferBanner : MonoBehaviour
{
    [SerializeField] TextMeshProUGUI winnerOfferTimer;
    void Start()
    {
        //If no internet can be claimed, gameObject is disabled
        gameObject.SetActive(Application.internetReachability != NetworkReachability.NotReachable);
    }

    void OnEnable()
    {
        StartCoroutine(UpdateWinnerOfferTime());
    }

    IEnumerator UpdateWinnerOfferTime()
    {
        // Offer ends 3 days after its first day, in UTC; the hours shown are the whole hours left.
        DateTime winnerOffer = PlayerData.winnerOfferFirstDay.AddDays(3);
        while (winnerOffer.Subtract(DateTime.UtcNow).TotalSeconds > 0 && !PlayerData.buyWinnerOffer)
        {
           winnerOfferTimer.text = ((int)winnerOffer.Subtract(DateTime.UtcNow).TotalHours).ToString("00") + "<size= 25>H </size>" + 
            winnerOffer.Subtract(DateTime.UtcNow).Minutes.ToString("00") + "<size= 25>m</size>" ;
            yield return new WaitForSeconds(1);
        }
        // una vez termine su tiempo el banner se desactiva
        this.gameObject.SetActive(false);
    }
}
