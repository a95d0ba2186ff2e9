/*
 * Sets up the espeto station from the player's upgrade levels and routes additions to its plates.
 * At start each espeto gets a back-reference to this zone. Only the first espetoBoatLevel espetos
 * and the first espetoDishLevel plates stay active, and the lemon dispenser appears only with a
 * nonzero lemon level. Sardines and lemons go to the first active plate that accepts them.
 */
using UnityEngine;

public class EspetoZone : MonoBehaviour
{
    [Header("Espeto Zone")]
    [SerializeField] Espeto[] espetos;
    [SerializeField] EspetoPlate[] espetoPlates;
    [SerializeField] GameObject lemon;

    [Header("Audio")]
    [SerializeField] AudioClip garrisonSound;

    AudioManager audioManager;

    Animator lemonAnimator;

    private void Start()
    {
        audioManager = AudioManager.Instance;

        EnableEspetoZone();
    }

    private void EnableEspetoZone()
    {
        // espetoPlates is indexed with the espeto index, so both arrays are expected to be the
        // same length. For example, espetoBoatLevel 2 keeps espetos 0 and 1 active.
        for (int i = 0; i < espetos.Length; i++)
        {
            espetos[i].EspetoZone = this;

            espetos[i].gameObject.SetActive(i < PlayerData.espetoBoatLevel);
            espetoPlates[i].gameObject.SetActive(i < PlayerData.espetoDishLevel);
        }

        lemon.SetActive(PlayerData.espetoLemonLevel != 0);
        // The lemon animator is only fetched when the lemon is shown.
        if (PlayerData.espetoLemonLevel != 0) lemonAnimator = lemon.GetComponent<Animator>();
    }

    /// <summary>
    /// Returns true as soon as one active plate accepts the batch. Returns false if every plate is
    /// inactive or already holds sardines.
    /// </summary>
    public bool AddEspetoToPlate(int quantity)
    {
        foreach (EspetoPlate plate in espetoPlates)
        {
            if (plate.gameObject.activeInHierarchy && plate.AddEspetoToDish(quantity))
            {
                return true;
            }
        }

        return false;
    }

    public void AddLemonToPlate()
    {
        foreach (EspetoPlate plate in espetoPlates)
        {
            if (plate.gameObject.activeInHierarchy && plate.AddLemonToDish())
            {
                lemonAnimator.SetTrigger("Click");
                audioManager.PlaySfxClip(garrisonSound);
                break;
            }
        }
    }
}
