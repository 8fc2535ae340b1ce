/*
 * Controls the character card screen. It casts cwb to CharacterCardInfoView, and for each fixed
 * attribute it creates a cell from the factory, parents it under the view's stats root and fills
 * it, in list order.
 */
using System.Collections.Generic;
using Maestro.Metagame;
using UI;

public class CharacterCardViewController : ItemCardInfoViewController
{
	protected CharacterCardInfoView _view;

	public CharacterCardViewController(CharacterCardInfoView viewPrefab, ViewControllerFactory viewControllerFactory) : base(viewPrefab, viewControllerFactory)
	{
		_view = (CharacterCardInfoView)cwb;	
	}

	public override void Dismiss()
	{
		
	}

	public override void Present()
	{
		
	}
	
	public void SetupFixedUpgradableStats(IList<CharacterFixedAttributeData> dataList)
	{
		foreach (var data in dataList)
		{
			var cell = _viewControllerFactory.CreateFixedAttributeView();
			_view.AddFixedCellView(cell);
			cell.Setup(data);
		}
	}
}
