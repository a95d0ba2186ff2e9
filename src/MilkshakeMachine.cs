/*
 * Shows as many glasses as the machine level. Each click sells from the first full shown glass, at
 * most one per click, and does nothing when no glass is full.
 */
using UnityEngine;

public class MilkshakeMachine : MonoBehaviour
{
    [SerializeField]
    private Milkshake[] milkshake;

    private int maxMilkshakes;

    private void Start()
    {
        maxMilkshakes = PlayerData.milkshakeMachineLevel;

        if (maxMilkshakes == 0)
        {
            gameObject.SetActive(false);
            return;
        }

        for(int i = maxMilkshakes; i < milkshake.Length; i++)
        {
            milkshake[i].gameObject.SetActive(false);
        }
    }

    private void SellMilkshake()
    {
        for(int i = 0; i < maxMilkshakes; i++)
        {
            if(milkshake[i].GlassFull)
            {
                milkshake[i].SellMilkshake();
                break;
            }
        }
    }

    public void OnMilkshakeClick()
    {
        SellMilkshake();
    }
}
