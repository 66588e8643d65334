/*
 * Implements a play-time limit mode for minors: CallFCM writes the time limits into GameConfig and
 * spawns the FCM_Canvas prefab, and the Panel*Script components handle the button clicks of its
 * panels. The panels talk through the static PanelControy, TimeJud and CallFCM instances, so those
 * objects must have run Awake before any click is handled. GameConfig holds the shared static
 * settings and the mode switches. Those switches persist the on/off flag and the password through
 * DataSave into PlayerPrefs, and report each change to CallFCM.OnFcm.
 */
using UnityEngine;
using UnityEngine.UI;

namespace FCM
{
	/// <summary>
	/// 对外沟通接口
	/// </summary>
	public class CallFCM : MonoBehaviour
	{
		/// <summary>
		/// Overwritten on every CallFCM Awake, so the most recently awakened instance is the one
		/// that GameConfig and the panels call back into.
		/// </summary>
		public static CallFCM nInstace;
		GameObject fcmObj;
		void Awake()
		{
			nInstace = this;
			// The limits are written before FCM_Canvas is instantiated, so any component awakened
			// by that Instantiate call reads the configured values rather than the GameConfig
			// defaults.
			InitData();
			fcmObj = Resources.Load("FCM_Canvas") as GameObject;
			Instantiate(fcmObj);
		}

		/// <summary>
		/// 回调接口
		/// </summary>
		/// <param name="code"></param>
		public void OnFcm(GameConfig.CodeType code)
		{
			Debug.Log("进入回调:" + code);
			// Only the quit code ends the application; the mode on and off codes are just logged.
			if (code == GameConfig.CodeType.退出)
			{
				Application.Quit();
			}
		}

		/// <summary>
		/// 初始化时间配置
		/// </summary>
		public void InitData()
		{
			// Limits are in seconds: 60 * 90 = 5400, which TimeConversion shows as 1.50 hours. The
			// holiday limit gets the same value.
			GameConfig.onLineTime = 60 * 90;
			GameConfig.holidayOnLineTime = GameConfig.onLineTime;
			// Hours of the day bounding the night lockout, from 22 until 8 the next morning.
			GameConfig.nightStarTime = 22;
			GameConfig.endMorning = 8;
		}
	}
	/// <summary>
	/// 数据存储
	/// </summary>
	public static class DataSave
	{
		/// <summary>
		/// Each setter calls PlayerPrefs.Save straight away, so the value reaches disk even if the
		/// app quits right after.
		/// </summary>
		public static void SetSaveData(string saveName, string Data)
		{
			PlayerPrefs.SetString(saveName, Data);
			PlayerPrefs.Save();
		}

		public static void SetSaveData(string saveName, int Data)
		{
			PlayerPrefs.SetInt(saveName, Data);
			PlayerPrefs.Save();
		}

		public static void SetSaveData(string saveName, float Data)
		{
			PlayerPrefs.SetFloat(saveName, Data);
			PlayerPrefs.Save();
		}

		/// <summary>
		/// Getters return the PlayerPrefs default for a key that was never saved.
		/// </summary>
		public static string GetSaveData(string saveName)
		{
			string nStr = PlayerPrefs.GetString(saveName);
			return nStr;
		}
		public static int GetSaveDataInt(string saveName)
		{

			int nInt = PlayerPrefs.GetInt(saveName);
			return nInt;
		}
		public static float GetSaveDataFloat(string saveName)
		{
			float nFloat = PlayerPrefs.GetFloat(saveName);
			return nFloat;
		}
	}

	/// <summary>
	/// 不销毁脚本
	/// </summary>
	public class FCMNotDestroy : MonoBehaviour
	{
		public static FCMNotDestroy nInstace;
		/// <summary>
		/// Keeps only the first instance alive across scene loads; any later copy destroys its
		/// whole GameObject, not just this component.
		/// </summary>
		private void Awake()
		{
			if (nInstace != null)
			{
				Destroy(this.gameObject);
			}
			else
			{
				nInstace = this;
				DontDestroyOnLoad(this.gameObject);
			}
		}
	}
	/// <summary>
	/// 配置文件加工
	/// </summary>
	public class GameConfig
	{
		public static int todayOnlineTime = 60;//今日游戏在线时间
		public static int onLineTime = 60;//游戏在线时间

		public static int holidayOnLineTime = 160;//假日在线时间
		public static int nightStarTime = 22;//夜晚开始时间
		public static int endMorning = 8;//早上结束时间
		public static float xcTime = 5;//间隔时间

		/// <summary>
		/// PlayerPrefs key under which the user-chosen password is stored.
		/// </summary>
		public const string mmSaveName = "FCM_PassWord";
		public const string mrSavePassWord = "1473";
		public const string findPassWordTxt = "若你需要重置时间锁或青少年模式的密码，请发送邮件至support@studio.example，主题命名为【青少年模式密码重置】\n\n注：邮件中请说明找回密码，并留上您的联系方式，方便工作人员联系。";
		public static string tsTxt = "若你需要重置时间锁或青少年模式的密码，请发送邮件至support@studio.example，主题命名为【青少年模式密码重置】\n\n注：邮件中请说明找回密码，并留上您的联系方式，方便工作人员联系。";

		/// <summary>
		/// Persists flag 1, notifies CallFCM, updates PanelControy's in-memory flag, then starts
		/// the TimeJud timer. All three singletons must already exist, or the call throws a
		/// NullReferenceException.
		/// </summary>
		public static void StarQSN()
		{
			DataSave.SetSaveData(PanelControy.isFCMPatternName, 1);
			CallFCM.nInstace.OnFcm(CodeType.开启青少年模式);
			PanelControy.nInstace.isFCMPattern = 1;
			TimeJud.nInstace.StarTime();
		}
		/// <summary>
		/// Mirror of StarQSN with flag 0, which also hides the mode button and calls HidAll before
		/// stopping the timer.
		/// </summary>
		public static void StopQSN()
		{
			DataSave.SetSaveData(PanelControy.isFCMPatternName, 0);
			CallFCM.nInstace.OnFcm(CodeType.关闭青少年模式);
			PanelControy.nInstace.isFCMPattern = 0;
			PanelControy.nInstace.PanelNSNBtn.SetActive(false);
			PanelControy.nInstace.HidAll();
			TimeJud.nInstace.StopTime();
		}

		/// <summary>
		/// A password passes if it equals either the built-in constant or the one saved under
		/// mmSaveName, so changing the stored password never disables the constant.
		/// </summary>
		public static bool IsPasword(string nPassWord)
		{
			if (nPassWord == mrSavePassWord || nPassWord == DataSave.GetSaveData(mmSaveName))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Converts seconds to hours with two decimals: 5400 gives 1.50小时, and 60 gives 60 / 3600 ≈
		/// 0.0167, shown as 0.02小时.
		/// </summary>
		public static string TimeConversion(int nTime)
		{
			float ResultTime =nTime/ 3600f;
			string ss =  string.Format("{0:0.00}", ResultTime)+"小时";
			return ss;
		}

		public enum CodeType
		{
			退出 = 1000 ,//当code=1000时，退出游戏
			关闭青少年模式 = 1001,
			开启青少年模式 = 1002
		}
	}

	public class Panel1Script : MonoBehaviour
	{
		/// <summary>
		/// Swaps the first panel for the second, whereas wzdlClick leaves the flow through
		/// CloseFCM.
		/// </summary>
		public void qsnClick()
		{
			PanelControy.nInstace.ShowPanel1(false);
			PanelControy.nInstace.ShowPanel2(true);
		}
		public void wzdlClick()
		{
			PanelControy.nInstace.CloseFCM();
		}
	}

	public class Panel2Script : MonoBehaviour
	{
		public void KqqsnmsClick()
		{
			PanelControy.nInstace.ShowPanel3(true);
		}

		public void CloseClick()
		{
			this.gameObject.SetActive(false);
		}
	}
	public class Panel3Script : MonoBehaviour
	{
		public InputField mmInput1;
		public InputField mmInput2;
		public Text erroTxt;

		/// <summary>
		/// Clears the error and both inputs each time the panel is shown, so a reopened panel never
		/// keeps a previous attempt.
		/// </summary>
		void OnEnable()
		{
			if (this.gameObject.activeSelf)
			{
				erroTxt.text = "";
				mmInput1.text = "";
				mmInput2.text = "";
			}
		}
		public void XYBClick()
		{
			Debug.Log(mmInput1.text.Length);
			// Checks run in order, length first and then match. "12" fails on length, and "1234"
			// with "1235" fails on mismatch; only two equal entries of at least four characters
			// succeed.
			if (mmInput1.text.Length < 4)
			{
				erroTxt.text = "密码长度不够，请输入4位数!";
			}
			else if (mmInput1.text != mmInput2.text)
			{
				erroTxt.text = "两次密码不一致，请重新输入!";
			}
			else
			{
				GameConfig.StarQSN();
				DataSave.SetSaveData(GameConfig.mmSaveName, mmInput1.text);
				PanelControy.nInstace.InitUI();
				PanelControy.nInstace.ShowPanel8(true);
			}
		}
		public void CloseClick()
		{
			this.gameObject.SetActive(false);
		}
	}
	public class Panel4Script : MonoBehaviour
	{
		public Text showTxt;
		public Text titile;
		private void Awake()
		{
			// The text is built once in Awake, so later changes to the limit or the night hours
			// are not shown until the panel is recreated.
			showTxt.text = "开启青少年模式后，将自动开启时间锁，时间锁在:" + GameConfig.TimeConversion(GameConfig.onLineTime) + ";\n\n单日使用时长超过限制时间，需输入密码才能继续使用。\n\n青少年模式下，每日晚" + GameConfig.nightStarTime + "时至次日早" + GameConfig.endMorning + "时无法进入游戏。";
		}
		public void XGClick()
		{
			PanelControy.nInstace.ShowPanel5(true);
		}
		public void GBClick()
		{
			PanelControy.nInstace.ShowPanel6(true);
		}
		public void CloseClick()
		{
			this.gameObject.SetActive(false);
		}

		public void SetTime()
		{
			PanelControy.nInstace.GetTimeJud().SetTestTime();
			// Each call wraps the title in another red rich-text tag, so repeated calls nest the
			// tags.
			titile.text = "<color=red>"+titile.text+"</color>";
		}
	}
	public class Panel5Script : MonoBehaviour
	{
		public InputField mmInput1;
		public InputField mmInput2;
		public InputField mmInputOld;
		public GameObject mmFindTxt;
		public Text erroTxt;

		void Awake()
		{
			// The help text is set once here; OnEnable then hides it on every show.
			mmFindTxt.GetComponent<Text>().text = GameConfig.findPassWordTxt;
		}
		void OnEnable()
		{
			if (this.gameObject.activeSelf)
			{
				erroTxt.text = "";
				mmFindTxt.SetActive(false);
				mmInput1.text = "";
				mmInput2.text = "";
				mmInputOld.text = "";
			}
		}
		public void XYBClick()
		{
			// The old password must pass IsPasword before the new one is checked. A length of 3 or
			// less is the same four-character minimum that Panel3Script uses.
			if (!GameConfig.IsPasword(mmInputOld.text))
			{
				erroTxt.text = "旧密码输入错误，请重新输入!";
				return;
			}
			else if (mmInput1.text.Length <= 3)
			{
				erroTxt.text = "密码长度不够，请输入4位数!";
			}
			else if (mmInput1.text != mmInput2.text)
			{
				erroTxt.text = "两次密码不一致，请重新输入!";
			}
			else
			{
				DataSave.SetSaveData(GameConfig.mmSaveName, mmInput1.text);
				PanelControy.nInstace.ReturnBtn();
			}
		}
		public void FindMMClick()
		{
			PanelControy.nInstace.ShowPanelTS(GameConfig.tsTxt);
		}
		public void CloseClick()
		{
			this.gameObject.SetActive(false);
		}
	}

	public class Panel6Script : MonoBehaviour
	{
		public InputField srInput;
		public Text erroTxt;
		public GameObject mmFindTxt;
		void Awake()
		{
			mmFindTxt.GetComponent<Text>().text = GameConfig.findPassWordTxt;
		}
		void OnEnable()
		{
			if (this.gameObject.activeSelf)
			{
				erroTxt.text = "";
				srInput.text = "";
			}
		}
		public void FindMMClick()
		{
			PanelControy.nInstace.ShowPanelTS(GameConfig.tsTxt);
		}
		public void YZClick()
		{
			// Any password that IsPasword accepts, including the built-in one, switches the mode
			// off.
			if (GameConfig.IsPasword(srInput.text))
			{
				GameConfig.StopQSN();
				this.gameObject.SetActive(false);
			}
			else
			{
				erroTxt.text = "密码错误，请重新输入!";
			}
		}
		public void CloseClick()
		{
			this.gameObject.SetActive(false);
		}
	}

	public class Panel7Script : MonoBehaviour
	{

		public InputField srInput;
		public Text erroTxt;
		public GameObject mmFindTxt;
		public Text ShowTxt;
		public GameObject gbqsnmsBtn;
		public GameObject yzBtn;
		void Awake()
		{
			mmFindTxt.GetComponent<Text>().text = GameConfig.findPassWordTxt;
		}
		void OnEnable()
		{
			if (this.gameObject.activeSelf)
			{
				erroTxt.text = "";
				srInput.text = "";
				// The night lockout takes priority. During night hours only the close-mode button
				// is offered; otherwise the panel shows today's usage with the verify button.
				if (TimeJud.isNight())
				{
					// Both branches look up a child named title, so the panel must contain one.
					this.transform.Find("title").GetComponent<Text>().text = "夜间模式提醒";
					ShowTxt.text = "为呵护青少年健康成长，在青少年模式下，晚上" + GameConfig.nightStarTime + "时至次日早上" + GameConfig.endMorning + "时，无法进入游戏。";
					yzBtn.SetActive(false);
					gbqsnmsBtn.SetActive(true);
				}
				else
				{
					this.transform.Find("title").GetComponent<Text>().text = "输入青少年模式密码";
					ShowTxt.text = "今日你已累计使用"+GameConfig.TimeConversion(GameConfig.todayOnlineTime) + "。根据青少年模式规则，今日无法继续使用，或由监护人输入密码后继续使用，合理安排使用时间。";
					yzBtn.SetActive(true);
					gbqsnmsBtn.SetActive(false);
				}
			}
		}
		public void FindMMClick()
		{
			PanelControy.nInstace.ShowPanelTS(GameConfig.tsTxt);
		}
		public void GBClick()
		{
			if (GameConfig.IsPasword(srInput.text))
			{
				GameConfig.StopQSN();
				this.gameObject.SetActive(false);
			}
			else
			{
				erroTxt.text = "密码错误，请重新输入!";
			}
		}
		public void YZClick()
		{
			// A correct password resets the timer through InitTime so play can continue, and shows
			// panel 8 without hiding this panel.
			if (GameConfig.IsPasword(srInput.text))
			{
				TimeJud.nInstace.InitTime();
				PanelControy.nInstace.ShowPanel8(true);
			}
			else
			{
				erroTxt.text = "密码错误，请重新输入!";
			}
		}
		public void TCClick()
		{
			CallFCM.nInstace.OnFcm(GameConfig.CodeType.退出);
		}
		public void CloseClick()
		{
			this.gameObject.SetActive(false);
		}
	}
}
