/// <summary>
/// Stores a vibration on/off switch in PlayerPrefs under a product-name key, and both Shake
/// overloads do nothing while it is off. Setting the property saves immediately. Init must run
/// first to load the saved value, which defaults to on when nothing is saved.
/// </summary>
public class ShakeManager : SingerObject<ShakeManager>
{
    bool isOpenShake;
    public bool IsOpenShake
    {
        get
        {
            return isOpenShake;
        }
        set
        {
            isOpenShake = value;
            UnityEngine.PlayerPrefs.SetInt(UnityEngine.Application.productName + "_IsOpenShake", value ? 1 : 0);
        }
    }
    public void Init() {
        isOpenShake = UnityEngine.PlayerPrefs.GetInt(UnityEngine.Application.productName + "_IsOpenShake", 1) == 1;
    }
    public void Shake() {
        if (IsOpenShake)
        {
            UnityEngine.Handheld.Vibrate();
        }
    }
    public void Shake(long millisecond) {
        if (IsOpenShake)
        {
            Vibration.Vibrate(millisecond);
        }
    }
}
