/*
 * Forwards a click on the soda area to the first full glass in the array; if none is full, nothing
 * happens.
 */
using UnityEngine;

public class SodaZone : MonoBehaviour
{
    [SerializeField] private Soda[] sodas;

    public void OnClickSodaZone()
    {
        for (int i = 0; i < sodas.Length; i++)
        {
            if (sodas[i].IsFull)
            {
                sodas[i].OnSellSoda();
                break;
            }
        }
    }
}
