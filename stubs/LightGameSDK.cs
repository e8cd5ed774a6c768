// Stand-in for the LightGame SDK (ByteDance.Union...), a sign-in, ads and analytics service that is
// not rebuilt here: Init keeps the built config, the privacy callback stands in for the user's
// consent, the init callback hears of success once Init has run, and the rest writes to the log.
using System.Collections.Generic;
using ByteDance.Union.LightGameConfig;

namespace ByteDance.Union
{
    public interface ILGSdkInitCallback
    {
        void OnInitSuccess();
    }

    public interface ILGPrivacyPolicyCallback
    {
        string[] onUserAgree();
    }

    public class PrivacyTime
    {
        public int Year, Month, Day;

        public PrivacyTime(int _year, int _month, int _day)
        {
            Year = _year;
            Month = _month;
            Day = _day;
        }
    }

    public class LGOneKeyLoginConfig
    {
        public Dictionary<string, string[]> Settings = new Dictionary<string, string[]>();

        public LGOneKeyLoginConfig setCMSetting(string _appId, string _appKey)
        {
            Settings["CM"] = new[] { _appId, _appKey };
            return this;
        }

        public LGOneKeyLoginConfig setCUSetting(string _appId, string _appKey)
        {
            Settings["CU"] = new[] { _appId, _appKey };
            return this;
        }

        public LGOneKeyLoginConfig setCTSetting(string _appId, string _appKey)
        {
            Settings["CT"] = new[] { _appId, _appKey };
            return this;
        }
    }

    public static class LightGameSDK
    {
        /// <summary>The config Init was given; null before.</summary>
        public static LGConfig Config { get; private set; }

        public static void Init(LGConfig _config)
        {
            Config = _config;
            Log.D("init " + _config.AppName + ", channel " + _config.Channel);
            LightGameSdkHelper.LightGameSDK.OnInit();
        }
    }

    public static class Log
    {
        public static void D(string _message)
        {
            UnityEngine.Debug.Log("[LightGameSDK] " + _message);
        }
    }

    public static class ApmAgent
    {
        public static void Init()
        {
            Log.D("APM started");
        }
    }
}

namespace ByteDance.Union.LightGameConfig
{
    public enum LoginMode
    {
        NORMAL
    }

    public class LGConfig
    {
        public string AppID, AppName, AppCompanyName, AppCompanyRegisterAddress, Channel;
        public PrivacyTime PrivacyStart, PrivacyEnd;
        public bool Debug, EnableFloatBall, ShowDefaultLogo, RequestNickSystem;
        public LoginMode LoginMode;
        public LGOneKeyLoginConfig OneKeyLogin;
    }

    public class Builder
    {
        private LGConfig m_Config = new LGConfig();

        public Builder AppID(string _id) { m_Config.AppID = _id; return this; }
        public Builder AppName(string _name) { m_Config.AppName = _name; return this; }
        public Builder AppCompanyName(string _name) { m_Config.AppCompanyName = _name; return this; }
        public Builder AppCompanyRegisterAddress(string _address) { m_Config.AppCompanyRegisterAddress = _address; return this; }
        public Builder Channel(string _channel) { m_Config.Channel = _channel; return this; }
        public Builder Debug(bool _debug) { m_Config.Debug = _debug; return this; }
        public Builder LoginMode(LoginMode _mode) { m_Config.LoginMode = _mode; return this; }
        public Builder OneKeyLogin(LGOneKeyLoginConfig _config) { m_Config.OneKeyLogin = _config; return this; }
        public Builder EnableFloatBall(bool _enable) { m_Config.EnableFloatBall = _enable; return this; }
        public Builder ShowDefaultLogo(bool _show) { m_Config.ShowDefaultLogo = _show; return this; }
        public Builder RequestNickSystem(bool _request) { m_Config.RequestNickSystem = _request; return this; }

        public Builder AppPrivacyTime(PrivacyTime _start, PrivacyTime _end)
        {
            m_Config.PrivacyStart = _start;
            m_Config.PrivacyEnd = _end;
            return this;
        }

        public LGConfig Build()
        {
            return m_Config;
        }
    }
}

namespace ByteDance.Union.LightGameSdkHelper
{
    public static class LightGameSDK
    {
        private static List<ILGSdkInitCallback> s_InitCallbacks = new List<ILGSdkInitCallback>();

        /// <summary>
        /// Stands in for the consent dialog: the user agrees at once, and the permissions the game
        /// then asks for are logged.
        /// </summary>
        public static void SetPrivacyPolicyCallback(ILGPrivacyPolicyCallback _callback)
        {
            Log.D("permissions: " + string.Join(", ", _callback.onUserAgree()));
        }

        public static void AddSdkInitCallback(ILGSdkInitCallback _callback)
        {
            s_InitCallbacks.Add(_callback);
            if (ByteDance.Union.LightGameSDK.Config != null)
            {
                OnInit();
            }
        }

        internal static void OnInit()
        {
            foreach (ILGSdkInitCallback callback in s_InitCallbacks.ToArray())
            {
                s_InitCallbacks.Remove(callback);
                callback.OnInitSuccess();
            }
        }
    }
}
