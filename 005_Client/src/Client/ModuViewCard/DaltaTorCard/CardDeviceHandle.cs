/*
 * Wraps card reader access for this shop and computer. Each call looks up the devices registered
 * under Config.ShopNo and Config.ComputerMac, uses the first one, and turns failures into a
 * message in Err. Write, clear and reset first sort by the card's ReadType: some types succeed at
 * once without a device, 静态二维码 is refused, and the rest go to a device matching that type. Each
 * method returns true on success with Err left as "".
 */
using ModuBase;
using ModuHandleCard;
using ModuHandleDevice;
using ModuInterCard;
using ModuData;
using TorteRia;
using ModuViewBind;
using DaltaTorCard.Widget;
using ModuHandlePay;
using ModuHandleGive;
using ModuConfig;
using DaltaTorPay;
using DaltaTorGive;
using ModuClientView;
using ModuControl;
using NorleZo;
using ModuViewBox;
using ModuHandleTicket;
using ModuHandleBase;
using DalsaRio;


namespace DaltaTorCard
{
	internal class CardDeviceHandle
	{
		private CardDeviceOpera m_DeviceOpera;

		public CardDeviceHandle(ConnectManag Connect)
		{
			m_DeviceOpera = new CardDeviceOpera(Connect);
		}

		public bool ReadCard(out string CardNo, out string Err)
		{
			CardNo = "";
			Err = "";
			// Unlike the other methods, reading does not filter devices by card type.
			DeviceInfoList mListDevice = m_DeviceOpera.GetCardDevice(Config.ShopNo, Config.ComputerMac);
			if (mListDevice.size() == 0)
			{
				Err = "请先设置读卡器！";
				return false;
			}
			if (!m_DeviceOpera.ReadCard(mListDevice.GetTop(), out CardNo))
			{
				// The device layer's own error text is appended after the fixed prefix.
				Err = "读卡失败！" + m_DeviceOpera.GetErr();
				return false;
			}
			return true;
		}

		public bool WriteCard(CardInfoMeta CardInfo, out string Err)
		{
			Err = "";
			// These types report success without touching any device.
			if (CardInfo.ReadType == CardReadType.ReadOnly || CardInfo.ReadType == CardReadType.通用二维码)
			{
				return true;
			}
			if (CardInfo.ReadType == CardReadType.静态二维码)
			{
				Err = "该卡无法写卡！";
				return false;
			}
			// The device lookup is filtered by the card's ReadType, so only a reader for that type
			// can be picked.
			DeviceInfoList mListDevice = m_DeviceOpera.GetCardDevice(Config.ShopNo, Config.ComputerMac, CardInfo.ReadType);
			if (mListDevice.size() == 0)
			{
				Err = "请先设置读卡器！";
				return false;
			}
			if (!m_DeviceOpera.WriteCard(mListDevice.GetTop(), CardInfo.CardNo, CardInfo.CardID, CardInfo.ReadType))
			{
				Err = "写卡失败！" + m_DeviceOpera.GetErr();
				return false;
			}
			return true;
		}

		public bool DellCard(CardInfoMeta CardInfo, out string Err)
		{
			Err = "";
			// ReadWritePwd is skipped here and in ResetCard, although WriteCard does send it to a
			// device.
			if ((CardInfo.ReadType == CardReadType.ReadOnly || CardInfo.ReadType == CardReadType.ReadWritePwd) || CardInfo.ReadType == CardReadType.通用二维码)
			{
				return true;
			}
			if (CardInfo.ReadType == CardReadType.静态二维码)
			{
				Err = "该卡无法清卡！";
				return false;
			}
			DeviceInfoList mListDevice = m_DeviceOpera.GetCardDevice(Config.ShopNo, Config.ComputerMac, CardInfo.ReadType);
			if (mListDevice.size() == 0)
			{
				Err = "请先设置读卡器！";
				return false;
			}
			if (!m_DeviceOpera.DellCard(mListDevice.GetTop(), CardInfo.CardNo))
			{
				Err = "清卡失败！" + m_DeviceOpera.GetErr();
				return false;
			}
			return true;
		}

		public bool ResetCard(CardInfoMeta CardInfo, out string Err)
		{
			Err = "";
			if ((CardInfo.ReadType == CardReadType.ReadOnly || CardInfo.ReadType == CardReadType.ReadWritePwd) || CardInfo.ReadType == CardReadType.通用二维码)
			{
				return true;
			}
			if (CardInfo.ReadType == CardReadType.静态二维码)
			{
				Err = "该卡无法写卡！";
				return false;
			}
			DeviceInfoList mListDevice = m_DeviceOpera.GetCardDevice(Config.ShopNo, Config.ComputerMac, CardInfo.ReadType);
			if (mListDevice.size() == 0)
			{
				Err = "请先设置读卡器！";
				return false;
			}
			if (!m_DeviceOpera.ResetCard(mListDevice.GetTop(), CardInfo.CardNo, CardInfo.CardID, CardInfo.ReadType))
			{
				Err = "写卡失败！" + m_DeviceOpera.GetErr();
				return false;
			}
			return true;
		}
	}
}
