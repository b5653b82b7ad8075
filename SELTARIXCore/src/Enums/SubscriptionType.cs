namespace SELTARIX.Core.Enums
{
    public enum SubscriptionType
    {
    }
}
