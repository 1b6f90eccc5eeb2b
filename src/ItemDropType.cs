/// <summary>
/// Kinds of item drop; DirtTopArea credits RUBY drops to diamonds.
/// </summary>
public enum ItemDropType {
    COIN,
    PENDING_FOSSIL,
    CORE_SAMPLE,
    RUBY
}
