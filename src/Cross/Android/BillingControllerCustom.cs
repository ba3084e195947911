using UnityEngine;
using Cross;
#if UNITY_ANDROID
using Cross.Android;
#endif

#if UNITY_ANDROID
namespace Cross.Android
{
    public class BillingControllerCustom : BillingController
    {
        #region Property
        private const int ContinueTicketNum = 1;
        private const int EventContinueTicketNum = 1;
        private int  ItemCount {
            get{ return int01 ?? 0; }
            set{ int01 = value; } 
        }
        private int Before{
            get{ return int02 ?? 0;}
            set{ int02 = value;}
        }
        private int After{
            get{ return int03 ?? 0;}
            set{ int03 = value;}
        }
        private int Yen{
            get{ return int04 ?? 0;}
            set{ int04 = value;}
        }
        public BillingProductId BillingProductId { get{ return billingProductId;} set{ billingProductId = value;}}
    
        bool lateUpdate = true;
        #endregion

        #region Initialize
    
        /**
         * 	BillingController初期化が必要な処理を行なう
         */
        void LateUpdate()
        {
            if(lateUpdate)
            {
                lateUpdate = false;
                if(SaveData.instance == null || SaveData.instance.data == null)
                {
                    return;
                }
                Initialize(SaveData.instance.data.user_id);
            }
        }		
    
        #endregion

        #region Callback
        /**
    	 *	購入成功時の処理
    	 */
        public override void Success(JsonOperation jo) 
        {
            switch(BillingProductId)
            {
                case BillingProductId.diamond1:
                case BillingProductId.diamond2:
                case BillingProductId.diamond3:
                case BillingProductId.diamond4:
                case BillingProductId.diamond5:
                case BillingProductId.diamond6:
                    BuySuccessDiamond(BillingProductId.ToString());
                    break;
                case BillingProductId.lifepoint:
                    BuySuccessLifePoint();
                    break;
                case BillingProductId.stageunlock:
                    BuySuccessStageUnlock();
                    break;
                case BillingProductId.continueticket:
                    BuySccessContinueTicket();
                    break;
                case BillingProductId.eventcontinueticket:
                    BuySccessEventContinueTicket();
                    break;
                case BillingProductId.itempack:
                    BuySuccessItemPack();
                    break;
                case BillingProductId.cat22:
                    BuySuccessCat(22);
                    break;
                case BillingProductId.poker_point1:
                case BillingProductId.poker_point2:
                case BillingProductId.poker_point3:
                case BillingProductId.poker_point4:
                
                    BuySuccessCoin(BillingProductId);
                    break;
            }
            GrowthPush.TrackEvent("Payment");
        }
        public override void Failure(JsonOperation jo)
        {
    
        }
        public override void Finally(JsonOperation jo)
        {
    		
        }
        #endregion
    
        public void OnClickExecuteOnCode()
        {
            OnClickExecute();
        }
        protected override void OnClickExecute ()
        {
            switch(BillingProductId)
            {
                case BillingProductId.diamond1:
                case BillingProductId.diamond2:
                case BillingProductId.diamond3:
                case BillingProductId.diamond4:
                case BillingProductId.diamond5:
                case BillingProductId.diamond6:
                    if(SetDataDiamond(BillingProductId.ToString()) == false){return;}
                    break;
                case BillingProductId.lifepoint:
                    SetDataLifePoint();
                    break;
                case BillingProductId.stageunlock:
                    SetDataStageUnlock();
                    break;
                case BillingProductId.continueticket:
                    SetDataContinueTicket();
                    break;
                case BillingProductId.eventcontinueticket:
                    SetDataEventContinueTicket();
                    break;
                case BillingProductId.itempack:
                    SetDataItemPack();
                    break;
                case BillingProductId.cat22:
                    SetDataCat(22);
                    break;
                case BillingProductId.poker_point1:
                case BillingProductId.poker_point2:
                case BillingProductId.poker_point3:
                case BillingProductId.poker_point4:
                    SetDataCoin(BillingProductId);
                    break;
            }

            base.OnClickExecute ();
        }

        #region diamond

        /**
         * 	ダイアモンド購入処理
         */
        bool SetDataDiamond(string productId)
        {
            var di = DiamondShop.GetDiamondInfo(productId);
            if(di == null){return false;}

            ItemCount = di.num;
            Before = SaveData.instance.data.diamondPoint;
            After = SaveData.instance.data.diamondPoint + ItemCount;
            Yen = di.valueJP;
            return true;
        }
        /**
         * 	ダイアモンド購入成功時の処理
         */
        void BuySuccessDiamond(string productId)
        {
            var di = DiamondShop.GetDiamondInfo(productId);
            if(di == null){return;}
                
            SaveData.instance.data.diamondPoint += di.num;
            SaveData.instance.Save();
        }

        #endregion

        #region coin

        /**
         * 	コイン購入処理
         */
        bool SetDataCoin(BillingProductId productId)
        {
            int coin = 0;
            switch(productId){
                case BillingProductId.poker_point1:
                    coin = 200;
                    break;
                case BillingProductId.poker_point2:
                    coin = 500;
                    break;
                case BillingProductId.poker_point3:
                    coin = 1200;
                    break;
                case BillingProductId.poker_point4:
                    coin = 2500;
                    break;
            }
            return true;
        }
        /**
         * 	コイン購入成功時処理
         */
        void BuySuccessCoin(BillingProductId productId)
        {
            int coin = 0;
            switch(productId){
                case BillingProductId.poker_point1:
                    coin = 200;
                    break;
                case BillingProductId.poker_point2:
                    coin = 500;
                    break;
                case BillingProductId.poker_point3:
                    coin = 1200;
                    break;
                case BillingProductId.poker_point4:
                    coin = 2500;
                    break;
            }
            SaveData.instance.data.coinNum += coin;
            SaveData.instance.Save();
        }
        #endregion

        #region LifePoint

        /**
         * 	ライフポイント購入処理
         */	
        void SetDataLifePoint()
        {
            ItemCount = 5;
            Before = SaveData.instance.data.chancePoint;
            After = SaveData.instance.data.chancePoint + ItemCount;
            Yen = 99;
        }
        /**
         * 	ライフポイント購入成功時の処理
         */
        void BuySuccessLifePoint()
        {
            SaveData.instance.data.chancePoint += 5;
            SaveData.instance.Save();
        }

        #endregion

        #region PlayLockSteage

        /**
         * 	ステージアンロック購入処理
         */  
        void SetDataStageUnlock()
        {
            ItemCount = 15;
            if (SaveData.instance.data.playLockStage == 35)
            {
                ItemCount = 25;
            }

            Before = SaveData.instance.data.playLockStage;
            After = SaveData.instance.data.playLockStage + ItemCount;
            Yen = 99;
        }
        /**
         * 	ステージアンロック購入成功時処理
         */ 
        void BuySuccessStageUnlock()
        {
            SaveData.instance.AddPlayLockStage(SaveData.PlayUnlockType.Ticket);
        }
        #endregion

        #region Operation ContinueTicket

        /**
         * 	コンティニューチケット購入処理
         */	
        void SetDataContinueTicket()
        {
            ItemCount = ContinueTicketNum;
            Before = SaveData.instance.data.continuePoint;
            After = SaveData.instance.data.continuePoint + ItemCount;
            Yen = 99;
        }
        /**
         * 	コンティニューチケット購入成功時処理
         */	
        void BuySccessContinueTicket()
        {
            SaveData.instance.data.continuePoint += ContinueTicketNum;
            SaveData.instance.Save();
        }
        #endregion
        #region EventContinueTicket

        /**
         * 	コンティニューチケット購入処理
         */	
        void SetDataEventContinueTicket()
        {
            ItemCount = EventContinueTicketNum;
            Before = SaveData.instance.data.eventContinueTicket;
            After = SaveData.instance.data.eventContinueTicket + ItemCount;
            Yen = 99;
        }
        /**
         * 	コンティニューチケット購入成功時処理
         */	
        void BuySccessEventContinueTicket()
        {
            SaveData.instance.data.eventContinueTicket += EventContinueTicketNum;
            SaveData.instance.Save();
        }
        #endregion

        #region ItemPack

        /**
         * 	Item購入処理
         */  
        void SetDataItemPack()
        {
            ItemCount = DiamondShop.ItemPackNum;
            Before =  SaveData.instance.data.hammerPoint;
            After = SaveData.instance.data.hammerPoint + ItemCount;
            Yen = 99;
        }
        /**
         * 	Item購入成功時処理
         */ 
        void BuySuccessItemPack()
        {
            int num = DiamondShop.ItemPackNum;
            DiamondShop.ItemPackFlag = false;
            SaveData.instance.data.bigItem += num;
            SaveData.instance.data.barrierItem += num;
            SaveData.instance.data.lazerItem += num;
            SaveData.instance.data.hammerPoint += num;
            if(SaveData.instance.data.itemPack == 0)
            {
                SaveData.instance.data.itemPack = 1;
            }
            SaveData.instance.Save();
		
            SceneManager2.instance.Load(Application.loadedLevelName);
		
        }
        #endregion

        #region  Cat

        /**
         * 	ネコ購入処理
         */  
        void SetDataCat(int catNo)
        {
            ItemCount = catNo;
            Yen = 99;
        }
        /**
         * 	ネコ購入成功時処理
         */ 
        void BuySuccessCat(int catNo)
        {
            BuyDiamondWindow.GetItem(BuyDiamondWindow.Category.Cat, catNo, 1, 0, true);
        }
        #endregion

    }
}
#endif
