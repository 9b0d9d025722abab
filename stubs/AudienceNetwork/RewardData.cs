// Stands in for Audience Network's AudienceNetwork.RewardData.
namespace AudienceNetwork
{
    public class RewardData
    {
        public string UserId;
        public string Currency;
    }
}
