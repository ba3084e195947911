using UnityEngine;
using System;

#if UNITY_ANDROID
namespace Cross
{
    public class GooglePlayGamesInitialize : MonoBehaviour 
    {
    	#region LoginInit,Logout
        // 初回ログインフラグ
        public const string GooglePlayGamesLoginKey = "GooglePlayGamesInitialize.GooglePlayGameLoginKey";
        #endregion

        #region Achievement
        const GooglePlayGamesAchievementIdName firstAchieveStroke = GooglePlayGamesAchievementIdName.achievementPlease10StrokeTheDog;
        const GooglePlayGamesAchievementIdName lastAchieveStroke = GooglePlayGamesAchievementIdName.achievementPlease3000000StrokeTheDog;
        const GooglePlayGamesAchievementIdName firstAchieveEat = GooglePlayGamesAchievementIdName.achievementPlease3GiveFoodToTheDog;
        const GooglePlayGamesAchievementIdName lastAchieveEat = GooglePlayGamesAchievementIdName.achievementPlease30000GiveFoodToTheDog;
        #endregion

        #region LoginInit,Logout
	static bool init = true;
	void OnEnable()
	{
		if(init) {
			init = false;
			GooglePlayGamesManager.LoginInit += LoginInit;
			GooglePlayGamesManager.LogoutEvent += Logout;
			if(PlayerPrefs.GetInt(GooglePlayGamesLoginKey, 0) == 1)
			{
				GooglePlayGamesManager.Login();
			}
		} else {
			GameObjectCustom.Destroy(gameObject);
		}
	}
        void LoginInit(bool result)
        {
            
            
            if(GooglePlayGamesManager.IsLoggedIn)
            {
                UpdateStatus();
                PlayerPrefs.SetInt(GooglePlayGamesLoginKey, 1);
                PlayerPrefs.Save();
            }
        }

        //ログアウト時処理
        void Logout(bool result)
        {
            if(result)
            {
                PlayerPrefs.SetInt(GooglePlayGamesLoginKey, -1);
                PlayerPrefs.Save();
            }
        }
        #endregion

        #region Achievement
        /**
         * 	 Status更新
         */
        public static void UpdateStatus()
        {
            if(GooglePlayGamesManager.IsLoggedIn == false){return;}

            CheckAchieveStroke();
            CheckAchieveEat();
        }

        /**
         *  Stroke実績解除流
         */ 
        public static void CheckAchieveStroke()
        {
            if(GooglePlayGamesManager.IsLoggedIn == false){return;}

            foreach (GooglePlayGamesAchievementIdName id in Enum.GetValues(typeof(GooglePlayGamesAchievementIdName)))
            {
                if((int)id < (int)firstAchieveStroke || (int)id > (int)lastAchieveStroke)
                {
                    continue;
                }

                if(CatManager.StrokeNum >= GooglePlayGamesManager.GooglePlayGamesAchievementId.GetValue(id))
                {
                    GooglePlayGamesManager.UnlockAchievement(id);
                }
            }
        }
        /**
         *  Eat実績解除
         */ 
        public static void CheckAchieveEat()
        {
            if(GooglePlayGamesManager.IsLoggedIn == false){return;}
            foreach (GooglePlayGamesAchievementIdName id in Enum.GetValues(typeof(GooglePlayGamesAchievementIdName)))
            {
                if((int)id < (int)firstAchieveEat || (int)id > (int)lastAchieveEat)
                {
                    continue;
                }
                
                if(CatManager.EatNum >= GooglePlayGamesManager.GooglePlayGamesAchievementId.GetValue(id))
                {
                    GooglePlayGamesManager.UnlockAchievement(id);
                }
            }
        }
        #endregion
    }
}
#endif
