using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;

public class FacebookNativeAd : AbstractNativeAd
{
    public FacebookNativeAd()
    {
    }

}
