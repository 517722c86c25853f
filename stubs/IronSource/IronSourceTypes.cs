// Stand-in for the IronSource ad network SDK: ad unit names, banner size and position, error and placement.
public static class IronSourceAdUnits
{
    public const string REWARDED_VIDEO = "rewardedvideo";
    public const string INTERSTITIAL = "interstitial";
    public const string BANNER = "banner";
}

public class IronSourceBannerSize
{
    /// <summary>
    /// Only the standard BANNER size exists in this stub; the real class also offers sizes such as
    /// LARGE and RECTANGLE.
    /// </summary>
    public static readonly IronSourceBannerSize BANNER = new IronSourceBannerSize("BANNER");
    readonly string _description;
    IronSourceBannerSize(string description) => _description = description;
    public override string ToString() => _description;
}

public enum IronSourceBannerPosition { TOP = 1, BOTTOM = 2 }

public class IronSourceError
{
    readonly int _code;
    readonly string _description;
    public IronSourceError(int code, string description) { _code = code; _description = description; }
    public override string ToString() => $"error {_code}: {_description}";
}

public class IronSourcePlacement
{
    /// <summary>
    /// The real class exposes these values through getters; this stub offers only ToString.
    /// </summary>
    readonly string _placementName, _rewardName;
    readonly int _rewardAmount;
    public IronSourcePlacement(string placementName, string rewardName, int rewardAmount)
    { _placementName = placementName; _rewardName = rewardName; _rewardAmount = rewardAmount; }
    public override string ToString() => $"{_placementName}: {_rewardAmount} {_rewardName}";
}
