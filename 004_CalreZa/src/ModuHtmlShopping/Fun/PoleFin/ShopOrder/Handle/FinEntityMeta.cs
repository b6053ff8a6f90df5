/*
 * Extends the pre-order master record with display values: the amount still owed, the state's name
 * and a list of detail lines.
 */
using System;
using ModuBase;
using ModuHandleBuy;

namespace CalreZa.Fin
{
    class FinEntityMeta : PreMasterMeta
    {
        public class ItemMeta : BuyDetailMeta
        {

        }

        public String SurpluAmt
        {
            get
            {
                // Shows what is still owed after the prepayment, never negative: Consume 100 with
                // PrePayAmt 30 gives "70", and Consume 20 with PrePayAmt 30 gives "0".
                return this.Consume > this.PrePayAmt ? (this.Consume - this.PrePayAmt).ToStr() : "0";
            }
        }

        public String StateName
        {
            get
            {
                // Looks up the state name by its integer value; an unmapped state shows its own
                // ToString text.
                return ((map<String, String>)BuyOpera.GetStateTypeMap()).Get(sys._i(this.State), this.State.ToString());
            }
        }

        public BaseMetaList<ItemMeta> ItemList { get; set; }
    }
}
