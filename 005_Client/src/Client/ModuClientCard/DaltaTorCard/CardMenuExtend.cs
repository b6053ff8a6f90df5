/*
 * Registers the card lookup screen and the card issue screen under the "ModuClientViewCard"
 * navigation entry.
 */
using ModuBase;
using ModuClientView;
using ModuControl;
using ModuHandleBase;
using ModuHandleCard;
using NorleZo;
using ModuViewBind;
using ModuViewBox;
using TorteRia;

namespace DaltaTorCard
{
	public class CardMenuExtend : MenuExtend
	{
		protected override string GetNav()
		{
			return "ModuClientViewCard";
		}
		protected override void Init()
		{
			Add(typeof(CardListQuery));
			Add(typeof(LaunchOrderView));
		}
	}
}
