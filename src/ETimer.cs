/// <summary>
/// Identifies timer kinds by fixed integers; zero, the default value, means invalid.
/// </summary>
public enum ETimer
{
    invalid = 0,

    bonus = 1,
    wheel_of_fortune = 2,
    rewarded = 3,
    first_purchase = 4
}
