/*
 * Starts the light-game SDK from Start. It builds a configuration with the app id, names,
 * privacy-policy period, channel, login mode, one-key login settings and UI switches, and passes
 * it to Init. It then registers a privacy-policy callback and an init callback, and finally starts
 * the APM performance agent. The privacy callback answers user consent with a list of five Android
 * permissions, and the init callback logs on success.
 */
using ByteDance.Union;
using ByteDance.Union.LightGameConfig;
using ByteDance.Union.LightGameSdkHelper;
using UnityEngine;


public class OhayooSDK : MonoBehaviour
{
    void Start()
    {
        string lgAppID = "Flhf/2s3Ox8pOh6WPU9BVVxND6gWemkOECFd3G8zNEFXWAypB2N7X0JSHs1vCjknT0AcqARkfFpSTg+cKEJHW1tKHLcWNzsfDBtj3HMbBAUCCFPEVSY7MAkaHpY9SlJPTx5R7k0/JTAQEl3YeRUCDjIbTutrPy9NWlwMjjNYFAwYA1f1ayUuDBIbSI4lWEFSDBlfrA01eVoDSlmffk9BUgtOCP1Qbi9aAkYFzy5OUk9PHkfEVSY7JiRcBo5+DR8XBxlZ4l0lIB0JFE2cPQcBE1nzQAkUCA==";
        string channel = "jrtt";
        // Debug mode is off, and this flag goes to the builder's Debug option.
        bool IsInDebug = false;
        ByteDance.Union.LightGameSDK.Init(
            new ByteDance.Union.LightGameConfig.Builder()
            .AppID(lgAppID)
            .AppName("我飞机开的贼6_android")
            .AppCompanyName("示例科技有限公司")
            .AppPrivacyTime(new PrivacyTime(2008, 01, 01), new PrivacyTime(2008, 01, 02))
            .AppCompanyRegisterAddress("示例市示例区示例路1号")
            .Channel(channel)
            .Debug(IsInDebug).LoginMode(ByteDance.Union.LightGameConfig.LoginMode.NORMAL)
            .OneKeyLogin(new LGOneKeyLoginConfig()
                        .setCMSetting("YOUR_CM_APP_ID", "YOUR_CM_APP_KEY")
                        .setCUSetting("YOUR_CU_APP_ID", "YOUR_CU_APP_KEY")
                        .setCTSetting("YOUR_CT_APP_ID", "YOUR_CT_APP_KEY")
                        )
            .EnableFloatBall(true)
            .ShowDefaultLogo(false)
            .RequestNickSystem(true)
            .Build());

        // Both callbacks are registered only after Init has been called above.
        ByteDance.Union.LightGameSdkHelper.LightGameSDK.SetPrivacyPolicyCallback(new LGPrivacyPolicyCallback());
        ByteDance.Union.LightGameSdkHelper.LightGameSDK.AddSdkInitCallback(new SdkInitCallback());
        ///-------------------------性能指标接口----------------
        // ApmAgent 必须位于Manager之后，若有修改SDK参数请在SDK初始化调用前进行。

        ApmAgent.Init();
    }


    sealed class SdkInitCallback : ILGSdkInitCallback
    {
        public void OnInitSuccess()
        {
            ByteDance.Union.Log.D("LightGameSdk init success");
        }

        /// <summary>
        /// The iOS success callback does nothing with the ids it receives.
        /// </summary>
        public void OniOSSdkInitSuccess(string deviceID, string installID, string ssID, string userUniqueID)
        {
        }
    }

    sealed class LGPrivacyPolicyCallback : ILGPrivacyPolicyCallback
    {
        /// <summary>
        /// Runs when the user agrees to the privacy policy and returns five Android permission
        /// names to the SDK: phone state, external storage write and read, and coarse and fine
        /// location.
        /// </summary>
        public string[] onUserAgree()
        {
            Debug.Log("onUserAgree");

            string[] authList = new string[5];
            authList[0] = "android.permission.READ_PHONE_STATE";
            authList[1] = "android.permission.WRITE_EXTERNAL_STORAGE";
            authList[2] = "android.permission.READ_EXTERNAL_STORAGE";
            authList[3] = "android.permission.ACCESS_COARSE_LOCATION";
            authList[4] = "android.permission.ACCESS_FINE_LOCATION";

            return authList;
        }
    }
}
