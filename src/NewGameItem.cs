/*
 * Shows the fish star total, the current and total fish experience and the resulting bonus. It
 * refreshes on each OnGainExp event and opens the new game panel from its button. OnClose removes
 * the listener and the event handler that OnOpen adds.
 */
using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class NewGameItem : MonoBehaviour
    {
        public Button btnNewGame;
        public Text txtStars;
        public Text txtNowExp;
        public Text txtBonus;
        public Text txtTotalAdding;

        public void OnOpen()
        {
            btnNewGame.onClick.AddListener(OnClickNewGame);
            TSingleton<EventSystem>.S.Register<EventID>(EventID.OnGainExp, CalcExp);
            // Fills the texts right away instead of waiting for the first event.
            CalcExp(0);
        }

        public void OnClose()
        {
            // RemoveAllListeners also drops any other listeners on this button.
            btnNewGame.onClick.RemoveAllListeners();
            TSingleton<EventSystem>.S.UnRegister<EventID>(EventID.OnGainExp, CalcExp);
        }

        void CalcExp(int key, params object[] param)
        {
            txtStars.text = DataClassHandler<GameData>.data.fishData.CalcTotalStar().ToString();
            txtNowExp.text = DataClassHandler<GameData>.data.fishData.enableFishExp.ToString();
            txtTotalAdding.text = ((int)DataClassHandler<GameData>.data.fishData.totalFishExp).ToString();
            // The bonus percent is stars times enabled experience; 12 stars and 3 gives "36%".
            txtBonus.text = string.Format("{0}%", DataClassHandler<GameData>.data.fishData.CalcTotalStar()* DataClassHandler<GameData>.data.fishData.enableFishExp);
        }

        void OnClickNewGame()
        {
            TMonoSingleton<UIMgr>.S.OpenPanel(UIID.NewGamePanel);
        }
    }
}
