using System;
using ModuBase;
using ModuHandleMove;
using DalsaRio;

namespace DaltaTorMove
{
    /// <summary>
    /// 字段类型
    /// </summary>
    enum FieldEntityType
    {
        /// <summary>
        /// 单选按钮
        /// </summary>
        Radio,

        /// <summary>
        /// 选择菜单
        /// </summary>
        Select,

        /// <summary>
        /// 固定菜单
        /// </summary>
        Fixed,

        /// <summary>
        /// 门店菜单
        /// </summary>
        Shop,

        /// <summary>
        /// 供应商菜单
        /// </summary>
        Supp,

        /// <summary>
        /// 单据菜单
        /// </summary>
        Move
    }

    /// <summary>
    /// 参数实体
    /// </summary>
    class ParamEntityMeta : BaseMeta
    {
        /// <summary>
        /// 配送类型
        /// </summary>
        public MoveManageType MoveType;

        /// <summary>
        /// 字段列表
        /// </summary>
        public BaseMetaList<FieldEntityMeta> FieldList { set; get; }

        /// <summary>
        /// 业务提示
        /// </summary>
        public String OptNote { set; get; }

        /// <summary>
        /// 查找字段
        /// </summary>
        public FieldEntityMeta FindField(String Kay)
        {
            return FieldList.FindItem(s => s.Kay == Kay);
        }

        /// <summary>
        /// 取得处理类型
        /// </summary>
        public String GetHandType()
        {
            FieldEntityMeta Item = FindField("HandType");
            if(Item.Radio != null)
            {
                return Item.Radio.GetActive();
            }
            else
            {
                return Item.Value;
            }
        }

        /// <summary>
        /// 单选数据
        /// </summary>
        public void SetRadio(String Kay, smap Info)
        {
            FieldEntityMeta Item = FindField(Kay);
            if (Item == null) return;
            Item.SetRadio(Info);
        }
    }

    /// <summary>
    /// 字段实体
    /// </summary>
    class FieldEntityMeta : MoveFieldMeta
    {
        /// <summary>
        /// 编辑类型
        /// </summary>
        public FieldEntityType EditType { set; get; }

        /// <summary>
        /// 类型数据
        /// </summary>
        public RadioEntityList Radio { set; get; }

        /// <summary>
        /// 基础信息
        /// </summary>
        public smap Info { set; get; }

        /// <summary>
        /// 基础数据
        /// </summary>
        public vmap Data { set; get; }

        /// <summary>
        /// 列定义
        /// </summary>
        public smap Column { set; get; }

        /// <summary>
        /// 取得数值
        /// </summary>
        public String Value { set; get; }

        /// <summary>
        /// 数据内容
        /// </summary>
        public String Text
        {
            get
            {
                if (Info == null) return Value;
                return Info.Get(Value, Value);
            }
        }

        /// <summary>
        /// 是否单选
        /// </summary>
        public Boolean IsRadio
        {
            get { return EditType == FieldEntityType.Radio; }
        }

        /// <summary>
        /// 是否菜单
        /// </summary>
        public Boolean IsSelect
        {
            get { return EditType.IsIn(FieldEntityType.Select, FieldEntityType.Move, FieldEntityType.Shop, FieldEntityType.Supp); }
        }

        /// <summary>
        /// 是否固定
        /// </summary>
        public Boolean IsFixed
        {
            get { return EditType == FieldEntityType.Fixed; }
        }

        /// <summary>
        /// 设置单选
        /// </summary>
        public void SetRadio(smap Info)
        {
            Radio = new RadioEntityList(Kay, Info);
            EditType = FieldEntityType.Radio;
        }

        /// <summary>
        /// 设置菜单
        /// </summary>
        public void SetSelect(smap Info)
        {
            this.Info = Info;
            Value = "";
            EditType = FieldEntityType.Select;
        }

        /// <summary>
        /// 设置门店
        /// </summary>
        public void SetShop(vmap Data)
        {
            this.Data = Data;
            this.Info = Data.Tosmap("ShopNo", "ShopName");
            Value = "";
            EditType = FieldEntityType.Shop;
        }

        /// <summary>
        /// 设置单据
        /// </summary>
        public void SetMove(smap Column, vmap Data)
        {
            this.Column = Column;
            this.Data = Data;
            this.Info = Data.Tosmap("SID", "MoveNo");
            Value = "";
            EditType = FieldEntityType.Move;
        }

        /// <summary>
        /// 设置固定
        /// </summary>
        public void SetFixed(String Kay, String Text)
        {
            this.Info = new smap(Kay, Text);
            Value = Kay;
            EditType = FieldEntityType.Fixed;
        }
    }

    /// <summary>
    /// 类型实体
    /// </summary>
    class TypeEntityMeta : BaseMeta
    {
        /// <summary>
        /// 列表类型
        /// </summary>
        public RadioEntityList ItemList { set; get; }

        /// <summary>
        /// 创建实体
        /// </summary>
        public TypeEntityMeta() {
        }

        /// <summary>
        /// 创建实体
        /// </summary>
        public TypeEntityMeta(smap Data)
        {
            ItemList = new RadioEntityList("", Data);
            ItemList.DefaultActive();
        }
    }
}
