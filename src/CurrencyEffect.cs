/*
 * Emits a burst of coin or diamond particles at a given position; Awake stores the scene's
 * instance, which the static PlayEffect then uses.
 */
using UnityEngine;

/// <summary>
/// Bursts of coins or diamonds where a reward is paid.
/// </summary>
public class CurrencyEffect : MonoBehaviour
{
    public enum CurrencyType
    {
        coin,
        diamond
    }

    public static CurrencyEffect Instance;
    public ParticleSystem coinEffect;
    public ParticleSystem diamondEffect;

    private void Awake()
    {
        Instance = this;
    }

    public static void PlayEffect(CurrencyType type, int count, Vector3 position)
    {
        // Every type but coin picks the diamond system; PlayEffect needs Awake to have run first.
        ParticleSystem effect = type == CurrencyType.coin ? Instance.coinEffect : Instance.diamondEffect;
        effect.transform.position = position;
        effect.Emit(count);
    }
}
