/*
 * Shows a one-tap upgrade button with its price. Open sets the kind: NULL hides the button, and
 * Diamond also shows the gem icon. StartChecker stores a checker and a price getter and registers
 * for two events. Each of those events runs UpdateUI, which shows the button only while the
 * checker allows it. The button unregisters when it is destroyed.
 */
using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    /// <summary>
    /// One-tap upgrade button on a bottom button: shown with its price while its checker allows
    /// the upgrade, checked again on the given events.
    /// </summary>
    public class GamingThroughBtn : MonoBehaviour
    {
        public enum ThroughType
        {
            NULL,
            Diamond,
            Icon,
        }

        public delegate bool ThroughChecker();
        public delegate BigInteger PriceChecker();

        public Button Button;
        public Image ImgIcon;

        [SerializeField]
        private Text m_PriceText;
        [SerializeField]
        private GameObject m_GemIcon;

        private ThroughType m_Type;
        private ThroughChecker m_Checker;
        private PriceChecker m_PriceChecker;
        private int m_RefreshEventID;
        private int m_ChooseEventID;

        public void Open(ThroughType type)
        {
            m_Type = type;
            m_GemIcon.SetActive(type == ThroughType.Diamond);
            gameObject.SetActive(type != ThroughType.NULL);
        }

        public void StartChecker(EventID refreshEvent, EventID chooseEvent, ThroughChecker checker, PriceChecker priceChecker)
        {
            // Dropping the old registrations first keeps a repeated StartChecker from leaving the
            // previous events wired.
            UnRegisterEvent();
            m_Checker = checker;
            m_PriceChecker = priceChecker;
            m_RefreshEventID = (int)refreshEvent;
            m_ChooseEventID = (int)chooseEvent;
            TSingleton<EventSystem>.S.Register(m_RefreshEventID, OnEventCallback);
            TSingleton<EventSystem>.S.Register(m_ChooseEventID, OnEventCallback);
            UpdateUI();
        }

        private void OnDestroy()
        {
            UnRegisterEvent();
        }

        private void UnRegisterEvent()
        {
            // The id stays 0 until StartChecker runs, and game event ids start at 1. So this only
            // removes handlers that were actually added, and both ids are always set together.
            if (m_RefreshEventID > 0)
            {
                TSingleton<EventSystem>.S.UnRegister(m_RefreshEventID, OnEventCallback);
                TSingleton<EventSystem>.S.UnRegister(m_ChooseEventID, OnEventCallback);
            }
        }

        private void UpdateUI()
        {
            bool isShow = m_Type != ThroughType.NULL && m_Checker != null && m_Checker();
            // This can override the visibility that Open set, whenever the checker says no.
            gameObject.SetActive(isShow);
            if (isShow && m_PriceChecker != null)
            {
                // The price getter runs only while the button is shown, and its value is printed
                // in short form.
                m_PriceText.text = BigIntToShortHelper.BigToShortString(m_PriceChecker());
            }
        }

        private void OnEventCallback(int key, params object[] param)
        {
            // The key and params are ignored, so either event triggers the same recheck.
            UpdateUI();
        }
    }
}
