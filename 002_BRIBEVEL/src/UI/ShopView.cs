/*
 * Builds the shop's scrolling page. Setup creates a title for each fixed section and parents each
 * title, then its section content, under the layout root. AddSection appends more title and
 * content pairs the same way. Setup also keeps the gems and coins titles and their heights.
 * ScrollToGems and ScrollToCoins turn these into a normalized scroll position that brings that
 * title into view. Setup must run before either scroll method, since those title fields are set
 * only there.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using BRIBEVEL.Modules;

namespace UI
{
	public class ShopView : RegularView
	{
		/// <summary>
		/// Prefab cloned for every section header; it must carry a ShopSectionTitle component.
		/// </summary>
		[SerializeField]
		private GameObject _titleView = null;
		[SerializeField]
		private GameObject _layoutComponent = null;
		[SerializeField]
		private RectTransform _scrollContainer = null;
        [SerializeField]
        private string _tabName = null;
        [SerializeField]
        private Sprite _tabIcon = null;

        /// <summary>
        /// Read from the titles' RectTransforms during Setup, not at scroll time.
        /// </summary>
        private float _titleGemsHeight;
        private GameObject _titleGems;

        private float _titleCoinsHeight;
        private GameObject _titleCoins;


        /// <summary>
        /// Appends the title, then the given content, as the newest children of the root, so they
        /// follow everything added before. Passing false keeps their local layout values instead of
        /// their world position.
        /// </summary>
        public ShopSectionTitle AddSection(Transform viewTransform, string title, string subtitle, Color color)
        {
            var sectionTitle = Instantiate(_titleView);

            var viewComponent = sectionTitle.GetComponent<ShopSectionTitle>();
            viewComponent.Setup(title, subtitle, color);

            sectionTitle.transform.SetParent(GetRootView(), false);
            viewTransform.transform.SetParent(GetRootView(), false);

            return viewComponent;
        }

		/// <summary>
		/// The parenting order puts each title directly before its content: cards, bags,
		/// consumables, gems, then coins. The consumables title uses the
		/// "shop_section_strings_title" key.
		/// </summary>
		public void Setup(Transform cardsTransform, Transform bagsTransform, Transform consumablesTransform, Transform coinsTransform, Transform gemsTranform)
		{
            var cardTitle = Instantiate(_titleView);
            var bagsTitle = Instantiate(_titleView);
            var consumablesTitle = Instantiate(_titleView);
            var gemsTitle = Instantiate(_titleView);
            var coinsTitle = Instantiate(_titleView);

            // Colors are 0–255 channel values divided by 255; cards and consumables share the same
            // color. Consumables, gems and coins get an empty subtitle.
            cardTitle.GetComponent<ShopSectionTitle>().Setup(LocalizationManager.Instance.GetLocalizedString("shop_section_cards_title"), LocalizationManager.Instance.GetLocalizedString("shop_section_cards_description"), new Color(14f / 255f, 100f / 255f, 218f / 255f));
            bagsTitle.GetComponent<ShopSectionTitle>().Setup(LocalizationManager.Instance.GetLocalizedString("shop_section_bags_title"), LocalizationManager.Instance.GetLocalizedString("shop_section_bags_description"), new Color(0, 195f / 255f, 229f / 255f));
            consumablesTitle.GetComponent<ShopSectionTitle>().Setup(LocalizationManager.Instance.GetLocalizedString("shop_section_strings_title"), "", new Color(14f / 255f, 100f / 255f, 218f / 255f));
            gemsTitle.GetComponent<ShopSectionTitle>().Setup(LocalizationManager.Instance.GetLocalizedString("shop_section_gems_title"), "", new Color(31f / 255f, 183f / 255f, 23f / 255f));
            coinsTitle.GetComponent<ShopSectionTitle>().Setup(LocalizationManager.Instance.GetLocalizedString("shop_section_coins_title"), "", new Color(251f / 255f, 187f / 255f, 2f / 255f));

            cardTitle.transform.SetParent(GetRootView(), false);
            cardsTransform.transform.SetParent(GetRootView(), false);

            bagsTitle.transform.SetParent(GetRootView(), false);
            bagsTransform.transform.SetParent(GetRootView(), false);

            consumablesTitle.transform.SetParent(GetRootView(), false);
            consumablesTransform.transform.SetParent(GetRootView(), false);

            gemsTitle.transform.SetParent(GetRootView(), false);
            gemsTranform.transform.SetParent(GetRootView(), false);

            coinsTitle.transform.SetParent(GetRootView(), false);
            coinsTransform.transform.SetParent(GetRootView(), false);

            // Only the gems and coins titles are kept, since they are the only scroll targets.
            _titleGems = gemsTitle;
            _titleGemsHeight = gemsTitle.GetComponent<RectTransform>().rect.height;

            _titleCoins = coinsTitle;
            _titleCoinsHeight = coinsTitle.GetComponent<RectTransform>().rect.height;
        }

		public Transform GetRootView()
		{
			return _layoutComponent.transform;
		}

        public string GetName()
        {
            return _tabName;
        }

        public Sprite GetIcon()
        {
            return _tabIcon;
        }

        public void ScrollToGems()
        {
            // Forces a canvas update first so the container and title rects hold current sizes and
            // positions.
            Canvas.ForceUpdateCanvases();

            var contentHeight = _scrollContainer.rect.height;
            // Example: content height 3000, view height 1000, title at anchored y −1500 with
            // height 100 gives 3000 − 1500 + 50 − 1000 = 550. The next line divides by 3000 − 1000
            // to give 0.275.
            var finalYPositon = contentHeight + (_titleGems.transform as RectTransform).anchoredPosition.y  + _titleGemsHeight / 2 - (transform as RectTransform).rect.height;

            // The divisor is the scrollable distance, content height minus the view's own height.
            // Only the lower bound is clamped, to 0.
            GetComponent<ScrollRect>().verticalNormalizedPosition = Mathf.Max((finalYPositon) / (contentHeight - (transform as RectTransform).rect.height), 0);
        }

        /// <summary>
        /// Same calculation as ScrollToGems, using the coins title's position and height.
        /// </summary>
        public void ScrollToCoins()
        {
            Canvas.ForceUpdateCanvases();

            var contentHeight = _scrollContainer.rect.height;
            var finalYPositon = contentHeight + (_titleCoins.transform as RectTransform).anchoredPosition.y + _titleCoinsHeight / 2 - (transform as RectTransform).rect.height;

            GetComponent<ScrollRect>().verticalNormalizedPosition = Mathf.Max((finalYPositon) / (contentHeight - (transform as RectTransform).rect.height), 0);
        }
    }
}
