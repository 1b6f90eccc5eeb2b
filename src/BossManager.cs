using UnityEngine;

//##########################################################

public class BossManager : MonoBehaviour {
    private const int MIN_LAYER_FOR_RUBIES = 10;
    private const double RUBY_DROP_CHANCE = 0.05d;

    // Rubies drop from layer 10 on, one layer in twenty.
    public bool allowRubies { get { return Singleton<ClickGame>.Instance.curLayerId >= MIN_LAYER_FOR_RUBIES; } }
    public bool dirtShouldDropRuby { get { return Helpers.ChanceRoll(RUBY_DROP_CHANCE); } }
}
