-- TorteRia 数据库结构（MariaDB，InnoDB，utf8mb4）
-- 每个部分一节；后续部分在文末追加自己的表。

-- ============================================================
-- 系统：业务、门店、用户与角色、系统参数、设备配置
-- ============================================================

-- 业务（公司）；BusinType 为 ModuBusin.BusinType 的整数值
CREATE TABLE IF NOT EXISTS Syem_BusinInfo (
    BusinNo     VARCHAR(20)  NOT NULL,
    BusinName   VARCHAR(100) NOT NULL DEFAULT '',
    BusinType   INT          NOT NULL DEFAULT 0,
    PRIMARY KEY (BusinNo)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS Dict_ShopInfo (
    ShopNo      VARCHAR(20)  NOT NULL,
    ShopName    VARCHAR(100) NOT NULL DEFAULT '',
    BusinNo     VARCHAR(20)  NOT NULL DEFAULT '',
    PRIMARY KEY (ShopNo)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- 门店仓库（部门）
CREATE TABLE IF NOT EXISTS Dict_ShopDep (
    DepNo       VARCHAR(20)  NOT NULL,
    DepName     VARCHAR(100) NOT NULL DEFAULT '',
    ShopNo      VARCHAR(20)  NOT NULL DEFAULT '',
    PRIMARY KEY (DepNo),
    KEY (ShopNo)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- 用户；Password 为 SHA-256 十六进制（小写）
CREATE TABLE IF NOT EXISTS Syem_UserInfo (
    UserNo      VARCHAR(20)  NOT NULL,
    UserName    VARCHAR(50)  NOT NULL DEFAULT '',
    Password    CHAR(64)     NOT NULL DEFAULT '',
    RoleNo      VARCHAR(20)  NOT NULL DEFAULT '',
    State       INT          NOT NULL DEFAULT 1,
    PRIMARY KEY (UserNo)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- 角色；IsAll=1 拥有全部功能
CREATE TABLE IF NOT EXISTS Syem_RoleInfo (
    RoleNo      VARCHAR(20)  NOT NULL,
    RoleName    VARCHAR(50)  NOT NULL DEFAULT '',
    IsAll       INT          NOT NULL DEFAULT 0,
    PRIMARY KEY (RoleNo)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- 角色功能（菜单 Kay）
CREATE TABLE IF NOT EXISTS Syem_RoleFun (
    RoleNo      VARCHAR(20)  NOT NULL,
    FunKay      VARCHAR(100) NOT NULL,
    PRIMARY KEY (RoleNo, FunKay)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- 角色参数（Config.Role）
CREATE TABLE IF NOT EXISTS Syem_RoleItem (
    RoleNo      VARCHAR(20)  NOT NULL,
    ItemKay     VARCHAR(50)  NOT NULL,
    ItemValue   VARCHAR(500) NOT NULL DEFAULT '',
    PRIMARY KEY (RoleNo, ItemKay)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- 系统参数（全局）
CREATE TABLE IF NOT EXISTS Syem_ConfigInfo (
    ConfigKay   VARCHAR(50)  NOT NULL,
    ConfigValue VARCHAR(500) NOT NULL DEFAULT '',
    PRIMARY KEY (ConfigKay)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- 系统参数（门店）
CREATE TABLE IF NOT EXISTS Syem_ShopConfig (
    ShopNo      VARCHAR(20)  NOT NULL,
    ConfigKay   VARCHAR(50)  NOT NULL,
    ConfigValue VARCHAR(500) NOT NULL DEFAULT '',
    PRIMARY KEY (ShopNo, ConfigKay)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- 设备配置；Mac 为空的行是该门店的缺省配置
CREATE TABLE IF NOT EXISTS Syem_DeviceConfig (
    ShopNo      VARCHAR(20)  NOT NULL,
    Mac         VARCHAR(20)  NOT NULL DEFAULT '',
    SaleModu    INT          NOT NULL DEFAULT 0,
    PRIMARY KEY (ShopNo, Mac)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- ============================================================
-- 字典：付款方式、商品（起步数据；相关部分可加列）
-- ============================================================

CREATE TABLE IF NOT EXISTS Dict_PayType (
    PayNo       VARCHAR(20)  NOT NULL,
    PayName     VARCHAR(50)  NOT NULL DEFAULT '',
    State       INT          NOT NULL DEFAULT 1,
    PRIMARY KEY (PayNo)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS Dict_ProdInfo (
    ProdNo      VARCHAR(20)  NOT NULL,
    ProdName    VARCHAR(100) NOT NULL DEFAULT '',
    Unit        VARCHAR(10)  NOT NULL DEFAULT '',
    Price       DECIMAL(12,2) NOT NULL DEFAULT 0,
    State       INT          NOT NULL DEFAULT 1,
    PRIMARY KEY (ProdNo)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- ============================================================
-- 经营管理：费用填报、业绩考核，及考核取数的销售单
-- ============================================================

-- 费用类别（树）
CREATE TABLE IF NOT EXISTS Cost_SubCate (
    CateNo      VARCHAR(20)  NOT NULL,
    CateName    VARCHAR(100) NOT NULL DEFAULT '',
    PareNo      VARCHAR(20)  NOT NULL DEFAULT '',
    PRIMARY KEY (CateNo)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- 费用项目；LimitTyep 0 不限 1 金额范围(LimitMin..LimitMax) 2 固定金额(LimitTemp 逗号分隔)
CREATE TABLE IF NOT EXISTS Cost_SubInfo (
    SubNo       VARCHAR(20)  NOT NULL,
    SubName     VARCHAR(100) NOT NULL DEFAULT '',
    CateNo      VARCHAR(20)  NOT NULL DEFAULT '',
    LimitTyep   INT          NOT NULL DEFAULT 0,
    LimitMin    DECIMAL(14,2) NOT NULL DEFAULT 0,
    LimitMax    DECIMAL(14,2) NOT NULL DEFAULT 0,
    LimitTemp   VARCHAR(500) NOT NULL DEFAULT '',
    PRIMARY KEY (SubNo)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- 填报方案；CollType 0 按门店 1 汇总；CollShop 门店编号逗号分隔（空为全部门店）
CREATE TABLE IF NOT EXISTS Cost_PlanInfo (
    PlanNo      VARCHAR(20)  NOT NULL,
    PlanName    VARCHAR(100) NOT NULL DEFAULT '',
    FreqType    INT          NOT NULL DEFAULT 0,
    CollType    INT          NOT NULL DEFAULT 0,
    AuditType   INT          NOT NULL DEFAULT 0,
    HourRange   VARCHAR(200) NOT NULL DEFAULT '',
    DayRange    VARCHAR(200) NOT NULL DEFAULT '',
    WeekRange   VARCHAR(50)  NOT NULL DEFAULT '',
    CollShop    VARCHAR(2000) NOT NULL DEFAULT '',
    PRIMARY KEY (PlanNo)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS Cost_PlanItem (
    PlanNo      VARCHAR(20)  NOT NULL,
    SubNo       VARCHAR(20)  NOT NULL,
    PRIMARY KEY (PlanNo, SubNo)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- 费用填报单；AuditFlag 0 待审核 1 已审核
CREATE TABLE IF NOT EXISTS Cost_FillMaster (
    SID         VARCHAR(32)  NOT NULL,
    PlanNo      VARCHAR(20)  NOT NULL DEFAULT '',
    CollType    INT          NOT NULL DEFAULT 0,
    CostDate    DATE         NULL,
    ShopNo      VARCHAR(20)  NOT NULL DEFAULT '',
    AuditFlag   INT          NOT NULL DEFAULT 0,
    AuditTime   DATETIME     NULL,
    OptNote     VARCHAR(200) NOT NULL DEFAULT '',
    OptTime     DATETIME     NULL,
    PRIMARY KEY (SID),
    KEY (CostDate)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS Cost_FillDetail (
    SID         VARCHAR(32)  NOT NULL,
    SubNo       VARCHAR(20)  NOT NULL,
    SubName     VARCHAR(100) NOT NULL DEFAULT '',
    SubValue    DECIMAL(14,2) NOT NULL DEFAULT 0,
    PRIMARY KEY (SID, SubNo)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- 考核方案；FreqType 0 每日 1 每周 2 每月 3 按日设定（KPI_PlanDay）
CREATE TABLE IF NOT EXISTS KPI_PlanInfo (
    PlanNo      VARCHAR(20)  NOT NULL,
    PlanName    VARCHAR(100) NOT NULL DEFAULT '',
    TargetSum   DECIMAL(14,2) NOT NULL DEFAULT 0,
    CollType    INT          NOT NULL DEFAULT 0,
    FreqType    INT          NOT NULL DEFAULT 0,
    StartTime   DATE         NULL,
    EndTime     DATE         NULL,
    Disable     INT          NOT NULL DEFAULT 0,
    PRIMARY KEY (PlanNo)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- 门店每期目标（每日、每周、每月）
CREATE TABLE IF NOT EXISTS KPI_PlanShop (
    PlanNo      VARCHAR(20)  NOT NULL,
    ShopNo      VARCHAR(20)  NOT NULL,
    TargetValue DECIMAL(14,2) NOT NULL DEFAULT 0,
    PRIMARY KEY (PlanNo, ShopNo)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- 门店每月某号的目标（TargetDay 1..31）
CREATE TABLE IF NOT EXISTS KPI_PlanDay (
    PlanNo      VARCHAR(20)  NOT NULL,
    PID         INT          NOT NULL DEFAULT 0,
    ShopNo      VARCHAR(20)  NOT NULL,
    TargetDay   INT          NOT NULL,
    TargetValue DECIMAL(14,2) NOT NULL DEFAULT 0,
    PRIMARY KEY (PlanNo, ShopNo, TargetDay)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- 考核项：完成值 = Σ 各项取数 × Coef；Type 见 KpiAssessType
CREATE TABLE IF NOT EXISTS KPI_PlanAssess (
    PlanNo      VARCHAR(20)  NOT NULL,
    PID         INT          NOT NULL,
    Name        VARCHAR(100) NOT NULL DEFAULT '',
    Type        INT          NOT NULL DEFAULT 0,
    Coef        DECIMAL(10,4) NOT NULL DEFAULT 1,
    LimitProd   VARCHAR(2000) NOT NULL DEFAULT '',
    LimitPay    VARCHAR(500) NOT NULL DEFAULT '',
    LimitExchType VARCHAR(100) NOT NULL DEFAULT '',
    HourRange   VARCHAR(200) NOT NULL DEFAULT '',
    PRIMARY KEY (PlanNo, PID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- 销售单（前台收银写入；考核取数）：主单、商品、付款
CREATE TABLE IF NOT EXISTS Buy_SaleMaster (
    SID         VARCHAR(32)  NOT NULL,
    ShopNo      VARCHAR(20)  NOT NULL DEFAULT '',
    ExchType    INT          NOT NULL DEFAULT 0,
    Consume     DECIMAL(14,2) NOT NULL DEFAULT 0,
    OptTime     DATETIME     NOT NULL,
    PRIMARY KEY (SID),
    KEY (OptTime)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS Buy_SaleDetail (
    SID         VARCHAR(32)  NOT NULL,
    PID         INT          NOT NULL,
    ProdNo      VARCHAR(20)  NOT NULL DEFAULT '',
    ItemCnt     DECIMAL(14,3) NOT NULL DEFAULT 0,
    ItemSum     DECIMAL(14,2) NOT NULL DEFAULT 0,
    PRIMARY KEY (SID, PID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS Buy_SalePay (
    SID         VARCHAR(32)  NOT NULL,
    PID         INT          NOT NULL,
    PayNo       VARCHAR(20)  NOT NULL DEFAULT '',
    PayAmt      DECIMAL(14,2) NOT NULL DEFAULT 0,
    PayInfo     VARCHAR(200) NOT NULL DEFAULT '',
    PRIMARY KEY (SID, PID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- ============================================================
-- 数据分析：分析报表类别与定义
-- ============================================================

-- 分析报表类别（树）
CREATE TABLE IF NOT EXISTS Analy_DesignCate (
    CateNo      VARCHAR(20)  NOT NULL,
    CateName    VARCHAR(100) NOT NULL DEFAULT '',
    PareNo      VARCHAR(20)  NOT NULL DEFAULT '',
    PRIMARY KEY (CateNo)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- 分析报表定义；DesignType 见 ModuHandleBI.DesignType；DesignData 为查询条件与数据集（DesignSerialize 的 XML）
CREATE TABLE IF NOT EXISTS Analy_DesignInfo (
    SID         VARCHAR(32)  NOT NULL,
    CateNo      VARCHAR(20)  NOT NULL DEFAULT '',
    DesignName  VARCHAR(100) NOT NULL DEFAULT '',
    DesignType  INT          NOT NULL DEFAULT 0,
    Sort        INT          NOT NULL DEFAULT 0,
    DesignData  MEDIUMTEXT   NULL,
    PRIMARY KEY (SID),
    KEY (CateNo)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- 自定义报表（分析报表的报表数据集可取）：一条查询，参数 @OptTime、@OptTimeEnd（日期区间）、@ShopNo（门店，逗号分隔）
CREATE TABLE IF NOT EXISTS Report_CustomInfo (
    SID         VARCHAR(32)  NOT NULL,
    CustomSql   TEXT         NULL,
    PRIMARY KEY (SID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- ============================================================
-- 采购：供应商、厂家、付款账户、计划、询价、订单、到货/退货、付款；
-- 及其用到的商品类别与单位、库存、库位、批次、要货单、资源文件、自定义字段
-- ============================================================

-- 商品类别、保质期（天）
ALTER TABLE Dict_ProdInfo ADD COLUMN IF NOT EXISTS CateNo VARCHAR(20) NOT NULL DEFAULT '',
                          ADD COLUMN IF NOT EXISTS ExpDay INT NOT NULL DEFAULT 0;

CREATE TABLE IF NOT EXISTS Dict_ProdCate (
    CateNo      VARCHAR(20)  NOT NULL,
    CateName    VARCHAR(100) NOT NULL DEFAULT '',
    PareNo      VARCHAR(20)  NOT NULL DEFAULT '',
    PRIMARY KEY (CateNo)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- 商品的其它单位（基本单位为 Dict_ProdInfo.Unit）：UnitType 见 ProdUnitType，UnitRate 含基本单位数，
-- OrderType 以此为默认单位的单据类别（ProdUnitOrderType，逗号分隔）
CREATE TABLE IF NOT EXISTS Dict_ProdUnit (
    ProdNo      VARCHAR(20)  NOT NULL,
    UnitType    INT          NOT NULL,
    UnitName    VARCHAR(10)  NOT NULL DEFAULT '',
    UnitRate    DECIMAL(12,4) NOT NULL DEFAULT 1,
    OrderType   VARCHAR(50)  NOT NULL DEFAULT '',
    PRIMARY KEY (ProdNo, UnitType)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- 商品口味（供应商资料读取）
CREATE TABLE IF NOT EXISTS Dict_ProdTast (
    Tast        VARCHAR(50)  NOT NULL,
    PRIMARY KEY (Tast)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- 供应商类别（树）、供应商；ShopInfo 可用门店（逗号分隔，空为全部）
CREATE TABLE IF NOT EXISTS Purc_SuppCate (
    CateNo      VARCHAR(20)  NOT NULL,
    CateName    VARCHAR(100) NOT NULL DEFAULT '',
    PareNo      VARCHAR(20)  NOT NULL DEFAULT '',
    PRIMARY KEY (CateNo)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS Purc_SuppInfo (
    SuppNo          VARCHAR(20)  NOT NULL,
    SuppName        VARCHAR(100) NOT NULL DEFAULT '',
    CateNo          VARCHAR(20)  NOT NULL DEFAULT '',
    AllowManua      INT          NOT NULL DEFAULT 0,
    Mobile          VARCHAR(30)  NOT NULL DEFAULT '',
    Address         VARCHAR(200) NOT NULL DEFAULT '',
    Disable         INT          NOT NULL DEFAULT 0,
    ShopInfo        VARCHAR(2000) NOT NULL DEFAULT '',
    ContactName     VARCHAR(50)  NOT NULL DEFAULT '',
    ContactMobile   VARCHAR(30)  NOT NULL DEFAULT '',
    ContactEmail    VARCHAR(100) NOT NULL DEFAULT '',
    ContactQQ       VARCHAR(30)  NOT NULL DEFAULT '',
    ContactRemark   VARCHAR(200) NOT NULL DEFAULT '',
    AccountPublic   VARCHAR(100) NOT NULL DEFAULT '',
    AccountPrivate  VARCHAR(100) NOT NULL DEFAULT '',
    AccountInvoice  VARCHAR(200) NOT NULL DEFAULT '',
    AccountRemark   VARCHAR(200) NOT NULL DEFAULT '',
    PRIMARY KEY (SuppNo)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- 供应商商品：进货价、最小采购数
CREATE TABLE IF NOT EXISTS Purc_SuppProd (
    SuppNo      VARCHAR(20)  NOT NULL,
    ProdNo      VARCHAR(20)  NOT NULL,
    Price       DECIMAL(12,4) NOT NULL DEFAULT 0,
    MinNum      DECIMAL(12,3) NOT NULL DEFAULT 0,
    PRIMARY KEY (SuppNo, ProdNo)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- 供应商、厂家、到货批次的图片（ResourNo 见 Syem_ResourFile）
CREATE TABLE IF NOT EXISTS Purc_SuppResour (
    SuppNo      VARCHAR(20)  NOT NULL,
    PID         INT          NOT NULL,
    ResourNo    VARCHAR(40)  NOT NULL DEFAULT '',
    FileName    VARCHAR(200) NOT NULL DEFAULT '',
    FilePath    VARCHAR(500) NOT NULL DEFAULT '',
    PRIMARY KEY (SuppNo, PID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS Purc_VenderCate (
    CateNo      VARCHAR(20)  NOT NULL,
    CateName    VARCHAR(100) NOT NULL DEFAULT '',
    PareNo      VARCHAR(20)  NOT NULL DEFAULT '',
    PRIMARY KEY (CateNo)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS Purc_VenderInfo (
    VenderNo    VARCHAR(20)  NOT NULL,
    VenderName  VARCHAR(100) NOT NULL DEFAULT '',
    CateNo      VARCHAR(20)  NOT NULL DEFAULT '',
    Mobile      VARCHAR(30)  NOT NULL DEFAULT '',
    Address     VARCHAR(200) NOT NULL DEFAULT '',
    Disable     INT          NOT NULL DEFAULT 0,
    PRIMARY KEY (VenderNo)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS Purc_VenderProd (
    VenderNo    VARCHAR(20)  NOT NULL,
    ProdNo      VARCHAR(20)  NOT NULL,
    PRIMARY KEY (VenderNo, ProdNo)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS Purc_VenderResour (
    VenderNo    VARCHAR(20)  NOT NULL,
    PID         INT          NOT NULL,
    ResourNo    VARCHAR(40)  NOT NULL DEFAULT '',
    FileName    VARCHAR(200) NOT NULL DEFAULT '',
    FilePath    VARCHAR(500) NOT NULL DEFAULT '',
    PRIMARY KEY (VenderNo, PID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- 付款账户
CREATE TABLE IF NOT EXISTS Purc_BankType (
    BankNo      VARCHAR(20)  NOT NULL,
    BankName    VARCHAR(100) NOT NULL DEFAULT '',
    Disable     INT          NOT NULL DEFAULT 0,
    PRIMARY KEY (BankNo)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- 采购计划；AuditFlag 0 未审核 1 已审核（审核时按供应商生成采购订单）
CREATE TABLE IF NOT EXISTS Purc_PlanMaster (
    SID         VARCHAR(40)  NOT NULL,
    PurcNo      VARCHAR(40)  NOT NULL DEFAULT '',
    ShopNo      VARCHAR(20)  NOT NULL DEFAULT '',
    PurcTime    DATE         NULL,
    PurcSum     DECIMAL(14,2) NOT NULL DEFAULT 0,
    OptNote     VARCHAR(500) NOT NULL DEFAULT '',
    OptTime     DATETIME     NULL,
    AuditFlag   INT          NOT NULL DEFAULT 0,
    AuditTime   DATETIME     NULL,
    PRIMARY KEY (SID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- 计划来源：SourType 0 要货单（SourSID 为 Need_ShopMaster.SID）1 手动录入
CREATE TABLE IF NOT EXISTS Purc_PlanSource (
    SID         VARCHAR(40)  NOT NULL,
    SourSID     VARCHAR(40)  NOT NULL DEFAULT '',
    SourType    INT          NOT NULL DEFAULT 0,
    ShopNo      VARCHAR(20)  NOT NULL DEFAULT '',
    SourShop    VARCHAR(20)  NOT NULL DEFAULT '',
    SourNo      VARCHAR(40)  NOT NULL DEFAULT '',
    SourTime    VARCHAR(20)  NOT NULL DEFAULT '',
    SourInfo    VARCHAR(200) NOT NULL DEFAULT '',
    KEY (SID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- 计划明细（数量为基本单位）
CREATE TABLE IF NOT EXISTS Purc_PlanDetail (
    SID         VARCHAR(40)  NOT NULL,
    ProdNo      VARCHAR(20)  NOT NULL,
    SuppNo      VARCHAR(20)  NOT NULL DEFAULT '',
    Price       DECIMAL(12,4) NOT NULL DEFAULT 0,
    NeedQty     DECIMAL(12,3) NOT NULL DEFAULT 0,
    ManuaQty    DECIMAL(12,3) NOT NULL DEFAULT 0,
    PurcQty     DECIMAL(12,3) NOT NULL DEFAULT 0,
    PurcAmt     DECIMAL(14,2) NOT NULL DEFAULT 0,
    PRIMARY KEY (SID, ProdNo)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- 询价（计划 PlanSID 下供应商的报价）
CREATE TABLE IF NOT EXISTS Purc_InquiryMaster (
    SID           VARCHAR(40)  NOT NULL,
    PlanSID       VARCHAR(40)  NOT NULL DEFAULT '',
    PurcNo        VARCHAR(40)  NOT NULL DEFAULT '',
    ShopNo        VARCHAR(20)  NOT NULL DEFAULT '',
    SuppNo        VARCHAR(20)  NOT NULL DEFAULT '',
    ContactName   VARCHAR(50)  NOT NULL DEFAULT '',
    ContactMobile VARCHAR(30)  NOT NULL DEFAULT '',
    Freight       DECIMAL(12,2) NOT NULL DEFAULT 0,
    TaxRate       DECIMAL(8,4) NOT NULL DEFAULT 0,
    PayInfo       VARCHAR(500) NOT NULL DEFAULT '',
    DiscountInfo  VARCHAR(500) NOT NULL DEFAULT '',
    RemarkInfo    VARCHAR(500) NOT NULL DEFAULT '',
    OptTime       DATETIME     NULL,
    PRIMARY KEY (SID),
    KEY (PlanSID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS Purc_InquiryDetail (
    SID         VARCHAR(40)  NOT NULL,
    ProdNo      VARCHAR(20)  NOT NULL,
    Price       DECIMAL(12,4) NOT NULL DEFAULT 0,
    PurcQty     DECIMAL(12,3) NOT NULL DEFAULT 0,
    NewPrice    DECIMAL(12,4) NOT NULL DEFAULT 0,
    MinNum      DECIMAL(12,3) NOT NULL DEFAULT 0,
    PRIMARY KEY (SID, ProdNo)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- 采购订单；ArriveState 0 未到货 1 部分 2 完成；PayState 0 未付 1 部分 2 完成
CREATE TABLE IF NOT EXISTS Purc_OrderMaster (
    SID         VARCHAR(40)  NOT NULL,
    PurcNo      VARCHAR(50)  NOT NULL DEFAULT '',
    ShopNo      VARCHAR(20)  NOT NULL DEFAULT '',
    SuppNo      VARCHAR(20)  NOT NULL DEFAULT '',
    PlanSID     VARCHAR(40)  NOT NULL DEFAULT '',
    PurcSum     DECIMAL(14,2) NOT NULL DEFAULT 0,
    ArriveSum   DECIMAL(14,2) NOT NULL DEFAULT 0,
    ReturnSum   DECIMAL(14,2) NOT NULL DEFAULT 0,
    ArriveState INT          NOT NULL DEFAULT 0,
    PayState    INT          NOT NULL DEFAULT 0,
    OptTime     DATETIME     NULL,
    PRIMARY KEY (SID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS Purc_OrderDetail (
    SID         VARCHAR(40)  NOT NULL,
    PID         INT          NOT NULL,
    ProdNo      VARCHAR(20)  NOT NULL,
    Price       DECIMAL(12,4) NOT NULL DEFAULT 0,
    PurcQty     DECIMAL(12,3) NOT NULL DEFAULT 0,
    ArriveQty   DECIMAL(12,3) NOT NULL DEFAULT 0,
    PurcAmt     DECIMAL(14,2) NOT NULL DEFAULT 0,
    PRIMARY KEY (SID, PID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- 订单物流；DeliveryType 见 PurcOpera.GetDeliveryTypeMap
CREATE TABLE IF NOT EXISTS Purc_OrderDelivery (
    SID             VARCHAR(40)  NOT NULL,
    DeliveryType    VARCHAR(10)  NOT NULL DEFAULT '',
    DeliveryCompany VARCHAR(100) NOT NULL DEFAULT '',
    DeliveryNo      VARCHAR(50)  NOT NULL DEFAULT '',
    ContactName     VARCHAR(50)  NOT NULL DEFAULT '',
    ContactMobile   VARCHAR(30)  NOT NULL DEFAULT '',
    Remark          VARCHAR(500) NOT NULL DEFAULT '',
    PRIMARY KEY (SID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- 到货（入库）、退货单；InType 0 采购入库 1 采购退货 2 采购优惠；State 0 未确认 1 确认完成；
-- Consume 金额，PaySum 已付款（付款确认时累加）
CREATE TABLE IF NOT EXISTS Purc_StorMaster (
    SID         VARCHAR(40)  NOT NULL,
    ExchNo      VARCHAR(40)  NOT NULL DEFAULT '',
    InType      INT          NOT NULL DEFAULT 0,
    ShopNo      VARCHAR(20)  NOT NULL DEFAULT '',
    DepNo       VARCHAR(20)  NOT NULL DEFAULT '',
    SuppNo      VARCHAR(20)  NOT NULL DEFAULT '',
    PlanSID     VARCHAR(40)  NOT NULL DEFAULT '',
    OrderSID    VARCHAR(40)  NOT NULL DEFAULT '',
    Consume     DECIMAL(14,2) NOT NULL DEFAULT 0,
    PaySum      DECIMAL(14,2) NOT NULL DEFAULT 0,
    State       INT          NOT NULL DEFAULT 0,
    OptNote     VARCHAR(500) NOT NULL DEFAULT '',
    OptTime     DATETIME     NULL,
    PRIMARY KEY (SID),
    KEY (OrderSID),
    KEY (SuppNo)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- 到货、退货明细（数量为基本单位）；TrackSID 批次（Track_ProdInfo）
CREATE TABLE IF NOT EXISTS Purc_StorDetail (
    SID         VARCHAR(40)  NOT NULL,
    PID         INT          NOT NULL,
    ProdNo      VARCHAR(20)  NOT NULL,
    Price       DECIMAL(12,4) NOT NULL DEFAULT 0,
    Qty         DECIMAL(12,3) NOT NULL DEFAULT 0,
    Amt         DECIMAL(14,2) NOT NULL DEFAULT 0,
    TrackSID    VARCHAR(40)  NOT NULL DEFAULT '',
    Note        VARCHAR(200) NOT NULL DEFAULT '',
    PRIMARY KEY (SID, PID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- 到货明细行的厂家、批号、生产日期、到期日
CREATE TABLE IF NOT EXISTS Purc_StorVender (
    SID         VARCHAR(40)  NOT NULL,
    PID         INT          NOT NULL,
    VenderNo    VARCHAR(20)  NOT NULL DEFAULT '',
    VenderName  VARCHAR(100) NOT NULL DEFAULT '',
    MakeTime    VARCHAR(20)  NOT NULL DEFAULT '',
    MakeBatch   VARCHAR(50)  NOT NULL DEFAULT '',
    ExpTime     VARCHAR(20)  NOT NULL DEFAULT '',
    PRIMARY KEY (SID, PID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS Purc_StorResour (
    SID         VARCHAR(40)  NOT NULL,
    PID         INT          NOT NULL,
    ResourNo    VARCHAR(40)  NOT NULL DEFAULT '',
    FileName    VARCHAR(200) NOT NULL DEFAULT '',
    FilePath    VARCHAR(500) NOT NULL DEFAULT '',
    KEY (SID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- 付款单：PaySum 实付、MoneySum 核销、FloatAmt 优惠；State 0 未确认 1 确认完成
CREATE TABLE IF NOT EXISTS Purc_PayMaster (
    SID         VARCHAR(40)  NOT NULL,
    ExchNo      VARCHAR(40)  NOT NULL DEFAULT '',
    ShopNo      VARCHAR(20)  NOT NULL DEFAULT '',
    SuppNo      VARCHAR(20)  NOT NULL DEFAULT '',
    BankNo      VARCHAR(20)  NOT NULL DEFAULT '',
    State       INT          NOT NULL DEFAULT 0,
    PaySum      DECIMAL(14,2) NOT NULL DEFAULT 0,
    MoneySum    DECIMAL(14,2) NOT NULL DEFAULT 0,
    FloatAmt    DECIMAL(14,2) NOT NULL DEFAULT 0,
    MemoStr     VARCHAR(500) NOT NULL DEFAULT '',
    OptTime     DATETIME     NULL,
    PRIMARY KEY (SID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- 付款核销的入库单
CREATE TABLE IF NOT EXISTS Purc_PayDetail (
    SID         VARCHAR(40)  NOT NULL,
    StorSID     VARCHAR(40)  NOT NULL,
    StorExchNo  VARCHAR(40)  NOT NULL DEFAULT '',
    StorInType  INT          NOT NULL DEFAULT 0,
    SurpluAmt   DECIMAL(14,2) NOT NULL DEFAULT 0,
    MoneyAmt    DECIMAL(14,2) NOT NULL DEFAULT 0,
    PRIMARY KEY (SID, StorSID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- 库存：仓库 DepNo（属门店 ShopNo）的商品数量（基本单位）
CREATE TABLE IF NOT EXISTS Depot_ProdStore (
    DepNo       VARCHAR(20)  NOT NULL,
    ProdNo      VARCHAR(20)  NOT NULL,
    ShopNo      VARCHAR(20)  NOT NULL DEFAULT '',
    StoreQty    DECIMAL(14,3) NOT NULL DEFAULT 0,
    PRIMARY KEY (DepNo, ProdNo),
    KEY (ShopNo)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- 门店库位与库位放的商品
CREATE TABLE IF NOT EXISTS Depot_LocatInfo (
    LocatNo     VARCHAR(20)  NOT NULL,
    LocatName   VARCHAR(100) NOT NULL DEFAULT '',
    ShopNo      VARCHAR(20)  NOT NULL DEFAULT '',
    PRIMARY KEY (LocatNo)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS Depot_LocatProd (
    LocatNo     VARCHAR(20)  NOT NULL,
    ProdNo      VARCHAR(20)  NOT NULL,
    PRIMARY KEY (LocatNo, ProdNo)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- 商品批次（到货时按批号建立）
CREATE TABLE IF NOT EXISTS Track_ProdInfo (
    TrackSID    VARCHAR(40)  NOT NULL,
    TrackName   VARCHAR(100) NOT NULL DEFAULT '',
    ProdNo      VARCHAR(20)  NOT NULL DEFAULT '',
    PRIMARY KEY (TrackSID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- 要货批次、门店要货单（ShopNo 要货门店，NeedShop 受理门店；AuditFlag 1 已审核）与明细
CREATE TABLE IF NOT EXISTS Need_BatchInfo (
    BatchNo     VARCHAR(20)  NOT NULL,
    BatchName   VARCHAR(50)  NOT NULL DEFAULT '',
    PRIMARY KEY (BatchNo)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS Need_ShopMaster (
    SID         VARCHAR(40)  NOT NULL,
    NeedNo      VARCHAR(40)  NOT NULL DEFAULT '',
    ShopNo      VARCHAR(20)  NOT NULL DEFAULT '',
    NeedShop    VARCHAR(20)  NOT NULL DEFAULT '',
    BatchNo     VARCHAR(20)  NOT NULL DEFAULT '',
    NeedTime    DATETIME     NULL,
    AuditFlag   INT          NOT NULL DEFAULT 0,
    AuditTime   DATETIME     NULL,
    AuditSum    DECIMAL(14,2) NOT NULL DEFAULT 0,
    MakeSum     DECIMAL(14,2) NOT NULL DEFAULT 0,
    PRIMARY KEY (SID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS Need_ShopDetail (
    SID         VARCHAR(40)  NOT NULL,
    ProdNo      VARCHAR(20)  NOT NULL,
    Price       DECIMAL(12,4) NOT NULL DEFAULT 0,
    NeedQty     DECIMAL(12,3) NOT NULL DEFAULT 0,
    AuditQty    DECIMAL(12,3) NOT NULL DEFAULT 0,
    PRIMARY KEY (SID, ProdNo)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- 上传的资源文件，FileData 为 Base64
CREATE TABLE IF NOT EXISTS Syem_ResourFile (
    ResourNo    VARCHAR(40)  NOT NULL,
    ResourType  VARCHAR(20)  NOT NULL DEFAULT '',
    FileName    VARCHAR(200) NOT NULL DEFAULT '',
    FileData    LONGTEXT     NOT NULL,
    PRIMARY KEY (ResourNo)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- 自定义字段；ModuType 见 CustomModuType，值存于该模块表的同名列
CREATE TABLE IF NOT EXISTS Syem_CustomField (
    ModuType    INT          NOT NULL,
    FieldKay    VARCHAR(50)  NOT NULL,
    FieldName   VARCHAR(50)  NOT NULL DEFAULT '',
    Sort        INT          NOT NULL DEFAULT 0,
    PRIMARY KEY (ModuType, FieldKay)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- ============================================================
-- 前台单据查询（003 OrderHtmlView）：退款时打开本机钱箱
-- ============================================================

-- 钱箱端口（空为没有钱箱）
ALTER TABLE Syem_DeviceConfig ADD COLUMN IF NOT EXISTS CashBox VARCHAR(50) NOT NULL DEFAULT '';

-- ============================================================
-- 前台公用对话框（001）：会员卡与卡种、会员支付码、外接设备（读卡器、秤）、
-- 门店区域、商品扣皮
-- ============================================================

-- 门店所属区域（门店查找按区域分页）
ALTER TABLE Dict_ShopInfo ADD COLUMN IF NOT EXISTS AreaNo VARCHAR(20) NOT NULL DEFAULT '';

CREATE TABLE IF NOT EXISTS Dict_ShopArea (
    AreaNo      VARCHAR(20)  NOT NULL,
    AreaName    VARCHAR(50)  NOT NULL DEFAULT '',
    PRIMARY KEY (AreaNo)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- 称重商品的包装重量（千克，称重时扣除）
ALTER TABLE Dict_ProdInfo ADD COLUMN IF NOT EXISTS PackWeigh DECIMAL(12,3) NOT NULL DEFAULT 0;

-- 称重商品可用的扣皮箱；ShopNo 为空的行各门店通用
CREATE TABLE IF NOT EXISTS Dict_ProdPeel (
    ShopNo      VARCHAR(20)  NOT NULL DEFAULT '',
    ProdNo      VARCHAR(20)  NOT NULL,
    BoxNo       VARCHAR(20)  NOT NULL,
    BoxName     VARCHAR(50)  NOT NULL DEFAULT '',
    BoxWeigh    DECIMAL(12,3) NOT NULL DEFAULT 0,
    PRIMARY KEY (ShopNo, ProdNo, BoxNo)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- 外接设备：HardType 见 DeviceHardType（1 秤 2 读卡器）；Mac 为空的行门店各机通用；
-- Port 为设备端口（替身设备为程序目录下的文本文件）
CREATE TABLE IF NOT EXISTS Syem_DeviceInfo (
    ShopNo      VARCHAR(20)  NOT NULL,
    Mac         VARCHAR(20)  NOT NULL DEFAULT '',
    HardType    INT          NOT NULL,
    Port        VARCHAR(200) NOT NULL DEFAULT '',
    PRIMARY KEY (ShopNo, Mac, HardType)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- 卡种：PassType 1 必须设密码（未设的卡用时先设） 2 发卡时必须设密码；FindType 0 手机号查卡须输密码 1 不须 2 未设密码的不须；
-- PayShop 可支付的门店（逗号分隔，空为不限）
CREATE TABLE IF NOT EXISTS Card_TypeInfo (
    TypeNo      VARCHAR(20)  NOT NULL,
    TypeName    VARCHAR(50)  NOT NULL DEFAULT '',
    PassType    INT          NOT NULL DEFAULT 0,
    FindType    INT          NOT NULL DEFAULT 0,
    PayShop     VARCHAR(500) NOT NULL DEFAULT '',
    PRIMARY KEY (TypeNo)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- 会员卡：CardPass 为 SHA-256 十六进制（空为未设）；ReadType 见 CardReadType（0 可手输卡号）；余额不能扣成负数
CREATE TABLE IF NOT EXISTS Card_Info (
    CardNo      VARCHAR(30)  NOT NULL,
    CardType    VARCHAR(20)  NOT NULL DEFAULT '',
    Name        VARCHAR(50)  NOT NULL DEFAULT '',
    Mobile      VARCHAR(20)  NOT NULL DEFAULT '',
    CardPass    CHAR(64)     NOT NULL DEFAULT '',
    ReadType    INT          NOT NULL DEFAULT 0,
    Balance     DECIMAL(12,2) NOT NULL DEFAULT 0 CHECK (Balance >= 0),
    Score       DECIMAL(12,2) NOT NULL DEFAULT 0,
    PRIMARY KEY (CardNo),
    KEY (Mobile)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- 会员支付码（会员端生成，18 位数字），有效秒数见系统参数 CardPayCodeExpire
CREATE TABLE IF NOT EXISTS Card_PayCode (
    PayCode     VARCHAR(30)  NOT NULL,
    CardNo      VARCHAR(30)  NOT NULL,
    CreateTime  DATETIME     NOT NULL,
    PRIMARY KEY (PayCode)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- ============================================================
-- 前台大客户（006）：客户、预存账户、挂账购买单、预订送货单
-- ============================================================

CREATE TABLE IF NOT EXISTS Chie_Info (
    ChieNo        VARCHAR(20)  NOT NULL,
    ChieName      VARCHAR(100) NOT NULL DEFAULT '',
    Mobile        VARCHAR(20)  NOT NULL DEFAULT '',
    ContactName   VARCHAR(50)  NOT NULL DEFAULT '',
    ContactMobile VARCHAR(20)  NOT NULL DEFAULT '',
    ShopNo        VARCHAR(20)  NOT NULL DEFAULT '',
    PRIMARY KEY (ChieNo)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS Chie_Account (
    ChieNo      VARCHAR(20)  NOT NULL,
    Balance     DECIMAL(14,2) NOT NULL DEFAULT 0,
    PRIMARY KEY (ChieNo)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- 欠款为 Consume - RefundSum - PaySum
CREATE TABLE IF NOT EXISTS Chie_BuyMaster (
    SID         VARCHAR(32)  NOT NULL,
    ExchNo      VARCHAR(32)  NOT NULL DEFAULT '',
    ChieNo      VARCHAR(20)  NOT NULL DEFAULT '',
    ShopNo      VARCHAR(20)  NOT NULL DEFAULT '',
    Consume     DECIMAL(14,2) NOT NULL DEFAULT 0,
    RefundSum   DECIMAL(14,2) NOT NULL DEFAULT 0,
    PaySum      DECIMAL(14,2) NOT NULL DEFAULT 0,
    OptTime     DATETIME     NOT NULL,
    PRIMARY KEY (SID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- State 0 = 等待送货
CREATE TABLE IF NOT EXISTS Chie_PreMaster (
    SID         VARCHAR(32)  NOT NULL,
    ExchNo      VARCHAR(32)  NOT NULL DEFAULT '',
    ChieNo      VARCHAR(20)  NOT NULL DEFAULT '',
    ShopNo      VARCHAR(20)  NOT NULL DEFAULT '',
    FinShopNo   VARCHAR(20)  NOT NULL DEFAULT '',
    PreSum      DECIMAL(14,2) NOT NULL DEFAULT 0,
    DeliSum     DECIMAL(14,2) NOT NULL DEFAULT 0,
    State       INT          NOT NULL DEFAULT 0,
    FinTime     DATETIME     NOT NULL,
    PRIMARY KEY (SID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- ============================================================
-- 前台班次交接（011）：收银班次、交接单与各支付方式上缴、存款银行
-- ============================================================

-- 销售单所属的收银班次
ALTER TABLE Buy_SaleMaster ADD COLUMN IF NOT EXISTS ShiftSID VARCHAR(32) NOT NULL DEFAULT '';

-- State 0 当班，1 已交接
CREATE TABLE IF NOT EXISTS Rare_ShiftLog (
    ShiftSID    VARCHAR(32)  NOT NULL,
    ShopNo      VARCHAR(20)  NOT NULL DEFAULT '',
    UserNo      VARCHAR(20)  NOT NULL DEFAULT '',
    StartTime   DATETIME     NOT NULL,
    State       INT          NOT NULL DEFAULT 0,
    PRIMARY KEY (ShiftSID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS Rare_ShiftMaster (
    ShiftSID    VARCHAR(32)  NOT NULL,
    ShopNo      VARCHAR(20)  NOT NULL DEFAULT '',
    UserNo      VARCHAR(20)  NOT NULL DEFAULT '',
    HandTime    DATETIME     NOT NULL,
    PRIMARY KEY (ShiftSID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS Rare_ShiftCash (
    ShiftSID    VARCHAR(32)  NOT NULL,
    PayNo       VARCHAR(20)  NOT NULL,
    PayName     VARCHAR(50)  NOT NULL DEFAULT '',
    Balance     DECIMAL(14,2) NOT NULL DEFAULT 0,
    SpareAmt    DECIMAL(14,2) NOT NULL DEFAULT 0,
    TurnAmt     DECIMAL(14,2) NOT NULL DEFAULT 0,
    BankNo      VARCHAR(20)  NOT NULL DEFAULT '',
    PRIMARY KEY (ShiftSID, PayNo)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS Rare_BankInfo (
    ShopNo      VARCHAR(20)  NOT NULL,
    BankNo      VARCHAR(20)  NOT NULL,
    BankName    VARCHAR(50)  NOT NULL DEFAULT '',
    PRIMARY KEY (ShopNo, BankNo)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- ============================================================
-- 前台主窗体（008）：通知（ShopNo 为空即全部门店；NoteType 0 系统 1 人工；ShowType 0 全屏 1 滑出 2 通知栏）
-- ============================================================

CREATE TABLE IF NOT EXISTS Note_Notice (
    NoteID      INT          NOT NULL AUTO_INCREMENT,
    ShopNo      VARCHAR(20)  NOT NULL DEFAULT '',
    NoteType    INT          NOT NULL DEFAULT 0,
    ShowType    INT          NOT NULL DEFAULT 0,
    Title       VARCHAR(100) NOT NULL DEFAULT '',
    Content     VARCHAR(1000) NOT NULL DEFAULT '',
    CreateTime  DATETIME     NOT NULL,
    PRIMARY KEY (NoteID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- ============================================================
-- 出入库单据（009 新开单据）
-- ============================================================

-- 业务类型：MoveType 见 MoveManageType；ShopInfo 可用门店、DepInfo 本店仓库、InShopInfo 入库门店、
-- InDepInfo 入库门店的仓库（逗号分隔，空为不限）
CREATE TABLE IF NOT EXISTS Move_HandType (
    MoveType    INT          NOT NULL,
    HandType    VARCHAR(20)  NOT NULL,
    HandName    VARCHAR(50)  NOT NULL DEFAULT '',
    ShopInfo    VARCHAR(500) NOT NULL DEFAULT '',
    DepInfo     VARCHAR(500) NOT NULL DEFAULT '',
    InShopInfo  VARCHAR(500) NOT NULL DEFAULT '',
    InDepInfo   VARCHAR(500) NOT NULL DEFAULT '',
    PRIMARY KEY (MoveType, HandType)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- 盘点单；State 0 未完成 1 完成
CREATE TABLE IF NOT EXISTS Move_InvenInfo (
    InvenNo     VARCHAR(20)  NOT NULL,
    InvenName   VARCHAR(50)  NOT NULL DEFAULT '',
    ShopNo      VARCHAR(20)  NOT NULL DEFAULT '',
    DepNo       VARCHAR(20)  NOT NULL DEFAULT '',
    State       INT          NOT NULL DEFAULT 0,
    PRIMARY KEY (InvenNo)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- 商品模板（开单时带出的商品）；HandType、ShopInfo 逗号分隔，空为不限
CREATE TABLE IF NOT EXISTS Move_ProdTemp (
    TempNo      VARCHAR(20)  NOT NULL,
    TempName    VARCHAR(50)  NOT NULL DEFAULT '',
    MoveType    INT          NOT NULL,
    HandType    VARCHAR(200) NOT NULL DEFAULT '',
    ShopInfo    VARCHAR(500) NOT NULL DEFAULT '',
    PRIMARY KEY (TempNo)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS Move_ProdTempDetail (
    TempNo      VARCHAR(20)  NOT NULL,
    ProdNo      VARCHAR(20)  NOT NULL,
    Qty         DECIMAL(12,3) NOT NULL DEFAULT 0,
    PRIMARY KEY (TempNo, ProdNo)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- 出入库单：ShopNo 开单门店；RelateSID 关联单据（调拨入库为所收的配送单）
CREATE TABLE IF NOT EXISTS Move_OrderMaster (
    SID         VARCHAR(40)  NOT NULL,
    MoveNo      VARCHAR(40)  NOT NULL DEFAULT '',
    MoveType    INT          NOT NULL,
    HandType    VARCHAR(20)  NOT NULL DEFAULT '',
    ShopNo      VARCHAR(20)  NOT NULL DEFAULT '',
    OutShopNo   VARCHAR(20)  NOT NULL DEFAULT '',
    OutDepNo    VARCHAR(20)  NOT NULL DEFAULT '',
    InShopNo    VARCHAR(20)  NOT NULL DEFAULT '',
    InDepNo     VARCHAR(20)  NOT NULL DEFAULT '',
    SuppNo      VARCHAR(20)  NOT NULL DEFAULT '',
    InvenNo     VARCHAR(20)  NOT NULL DEFAULT '',
    ProdTempNo  VARCHAR(20)  NOT NULL DEFAULT '',
    RelateSID   VARCHAR(40)  NOT NULL DEFAULT '',
    RelateNo    VARCHAR(40)  NOT NULL DEFAULT '',
    OptTime     DATETIME     NULL,
    PRIMARY KEY (SID),
    KEY (InShopNo)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS Move_OrderDetail (
    SID         VARCHAR(40)  NOT NULL,
    ProdNo      VARCHAR(20)  NOT NULL,
    Qty         DECIMAL(12,3) NOT NULL DEFAULT 0,
    Price       DECIMAL(12,4) NOT NULL DEFAULT 0,
    Amt         DECIMAL(14,2) NOT NULL DEFAULT 0,
    KEY (SID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- ============================================================
-- 前台会员卡（005）：发卡、标签、权益、充值方案与充值单
-- ============================================================

-- 卡：CardID 写入卡片的卡内码；Sex 0 男 1 女；State 0 未发行（制好的卡）1 正常 2 挂失 3 作废
ALTER TABLE Card_Info ADD COLUMN IF NOT EXISTS CardID VARCHAR(40) NOT NULL DEFAULT '';
ALTER TABLE Card_Info ADD COLUMN IF NOT EXISTS Sex INT NOT NULL DEFAULT 0;
ALTER TABLE Card_Info ADD COLUMN IF NOT EXISTS IDCard VARCHAR(20) NOT NULL DEFAULT '';
ALTER TABLE Card_Info ADD COLUMN IF NOT EXISTS Address VARCHAR(200) NOT NULL DEFAULT '';
ALTER TABLE Card_Info ADD COLUMN IF NOT EXISTS BirthDate VARCHAR(10) NOT NULL DEFAULT '';
ALTER TABLE Card_Info ADD COLUMN IF NOT EXISTS LaunchTime VARCHAR(19) NOT NULL DEFAULT '';
ALTER TABLE Card_Info ADD COLUMN IF NOT EXISTS State INT NOT NULL DEFAULT 1;

-- 卡种：DiscType 0 不打折 1 会员价 2 折扣；ScoreType 0 不积分 1 按金额；ReadType 新卡的读取方式（CardReadType）；
-- IssueShop 可发行的门店（逗号分隔，空为不限）
ALTER TABLE Card_TypeInfo ADD COLUMN IF NOT EXISTS DiscType INT NOT NULL DEFAULT 0;
ALTER TABLE Card_TypeInfo ADD COLUMN IF NOT EXISTS ScoreType INT NOT NULL DEFAULT 0;
ALTER TABLE Card_TypeInfo ADD COLUMN IF NOT EXISTS ReadType INT NOT NULL DEFAULT 0;
ALTER TABLE Card_TypeInfo ADD COLUMN IF NOT EXISTS IssueShop VARCHAR(500) NOT NULL DEFAULT '';

-- 发卡单：LaunchType 0 新卡号 1 制好的卡
CREATE TABLE IF NOT EXISTS Card_LaunchOrder (
    LaunchNo    VARCHAR(40)  NOT NULL,
    CardNo      VARCHAR(30)  NOT NULL,
    CardType    VARCHAR(20)  NOT NULL DEFAULT '',
    LaunchType  INT          NOT NULL DEFAULT 0,
    ShopNo      VARCHAR(20)  NOT NULL DEFAULT '',
    UserNo      VARCHAR(20)  NOT NULL DEFAULT '',
    OptTime     DATETIME     NULL,
    PRIMARY KEY (LaunchNo)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS Card_TagInfo (
    TagNo       VARCHAR(20)  NOT NULL,
    TagName     VARCHAR(50)  NOT NULL DEFAULT '',
    PRIMARY KEY (TagNo)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS Card_Tag (
    CardNo      VARCHAR(30)  NOT NULL,
    TagNo       VARCHAR(20)  NOT NULL,
    PRIMARY KEY (CardNo, TagNo)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- 权益种类与卡上的权益（到 ValidTime 为止）
CREATE TABLE IF NOT EXISTS Card_BeneType (
    BeneNo      VARCHAR(20)  NOT NULL,
    BeneName    VARCHAR(50)  NOT NULL DEFAULT '',
    PRIMARY KEY (BeneNo)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS Card_Bene (
    CardNo      VARCHAR(30)  NOT NULL,
    BeneNo      VARCHAR(20)  NOT NULL,
    ValidTime   DATE         NOT NULL,
    PRIMARY KEY (CardNo, BeneNo)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- 充值方案：CardType 卡种（空为全部）；ShopInfo 门店（逗号分隔，空为全部）；充 IncomeAmt 送 DonateAmt 元、
-- DonateScore 积分，DonateProd/DonateTicket/DonateBene 赠送的商品、券类别、权益（逗号分隔）；
-- LimitPay 只能用的付款方式（逗号分隔，空为不限）；LimitCodeDisc 不享扫码优惠
CREATE TABLE IF NOT EXISTS Card_IncomeInfo (
    IncomeNo     VARCHAR(20)  NOT NULL,
    IncomeName   VARCHAR(50)  NOT NULL DEFAULT '',
    CardType     VARCHAR(20)  NOT NULL DEFAULT '',
    ShopInfo     VARCHAR(500) NOT NULL DEFAULT '',
    IncomeAmt    DECIMAL(12,2) NOT NULL DEFAULT 0,
    DonateAmt    DECIMAL(12,2) NOT NULL DEFAULT 0,
    DonateScore  DECIMAL(12,2) NOT NULL DEFAULT 0,
    DonateMonth  INT          NOT NULL DEFAULT 0,
    DonateProd   VARCHAR(200) NOT NULL DEFAULT '',
    DonateTicket VARCHAR(200) NOT NULL DEFAULT '',
    DonateBene   VARCHAR(200) NOT NULL DEFAULT '',
    DonateDraw   VARCHAR(200) NOT NULL DEFAULT '',
    LimitPay     VARCHAR(200) NOT NULL DEFAULT '',
    LimitCodeDisc INT         NOT NULL DEFAULT 0,
    State        INT          NOT NULL DEFAULT 1,
    PRIMARY KEY (IncomeNo)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- 充值单：充 IncomeAmt（自定义金额时 IncomeNo 为空），卡另得 DonateAmt 元、DonateScore 积分
CREATE TABLE IF NOT EXISTS Card_IncomeOrder (
    IncomeSID   VARCHAR(40)  NOT NULL,
    CardNo      VARCHAR(30)  NOT NULL,
    ShopNo      VARCHAR(20)  NOT NULL DEFAULT '',
    IncomeNo    VARCHAR(20)  NOT NULL DEFAULT '',
    IncomeName  VARCHAR(50)  NOT NULL DEFAULT '',
    IncomeAmt   DECIMAL(12,2) NOT NULL DEFAULT 0,
    DonateAmt   DECIMAL(12,2) NOT NULL DEFAULT 0,
    DonateScore DECIMAL(12,2) NOT NULL DEFAULT 0,
    UserNo      VARCHAR(20)  NOT NULL DEFAULT '',
    ShiftSID    VARCHAR(40)  NOT NULL DEFAULT '',
    OptTime     DATETIME     NULL,
    PRIMARY KEY (IncomeSID),
    KEY (CardNo)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS Card_IncomePay (
    IncomeSID   VARCHAR(40)  NOT NULL,
    PayNo       VARCHAR(20)  NOT NULL,
    PayName     VARCHAR(50)  NOT NULL DEFAULT '',
    PayAmt      DECIMAL(12,2) NOT NULL DEFAULT 0,
    PayInfo     VARCHAR(100) NOT NULL DEFAULT '',
    KEY (IncomeSID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- 充值选定的赠品：ItemType 见 GoodsType
CREATE TABLE IF NOT EXISTS Card_IncomeGive (
    IncomeSID   VARCHAR(40)  NOT NULL,
    PrefNo      VARCHAR(20)  NOT NULL DEFAULT '',
    ItemType    INT          NOT NULL DEFAULT 0,
    ItemNo      VARCHAR(40)  NOT NULL DEFAULT '',
    ItemName    VARCHAR(100) NOT NULL DEFAULT '',
    ItemCnt     DECIMAL(12,3) NOT NULL DEFAULT 0,
    KEY (IncomeSID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- ============================================================
-- 支付（010）与赠送（007）：付款方式的规则、优惠方案、券、赠送方案、扫码与第三方交易
-- ============================================================

-- 付款方式：IsQuick 在收银台直接列出；InterMode 见 PayInterMode（1 只由接口调用）；PayMode 见 PayModeType；
-- IsSurplus 可高于应付且不找零；MutexPay 不能同单的付款方式（逗号分隔）；LimitAmt 单笔上限（0 不限）
ALTER TABLE Dict_PayType ADD COLUMN IF NOT EXISTS IsQuick INT NOT NULL DEFAULT 0;
ALTER TABLE Dict_PayType ADD COLUMN IF NOT EXISTS InterMode INT NOT NULL DEFAULT 0;
ALTER TABLE Dict_PayType ADD COLUMN IF NOT EXISTS PayMode INT NOT NULL DEFAULT 3;
ALTER TABLE Dict_PayType ADD COLUMN IF NOT EXISTS IsSurplus INT NOT NULL DEFAULT 0;
ALTER TABLE Dict_PayType ADD COLUMN IF NOT EXISTS MutexPay VARCHAR(200) NOT NULL DEFAULT '';
ALTER TABLE Dict_PayType ADD COLUMN IF NOT EXISTS LimitAmt DECIMAL(12,2) NOT NULL DEFAULT 0;

-- 卡种的消费积分：每元所得积分
ALTER TABLE Card_TypeInfo ADD COLUMN IF NOT EXISTS ScoreRate DECIMAL(8,2) NOT NULL DEFAULT 0;

-- 卡种的积分抵现：每 Score 分抵 PayAmt 元
CREATE TABLE IF NOT EXISTS Card_ScorePay (
    TypeNo      VARCHAR(20)  NOT NULL,
    Score       DECIMAL(12,2) NOT NULL,
    PayAmt      DECIMAL(12,2) NOT NULL DEFAULT 0,
    PRIMARY KEY (TypeNo, Score)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- 商品套餐（抖音券按本地价计优惠）
CREATE TABLE IF NOT EXISTS Dict_ProdPack (
    PackNo      VARCHAR(20)  NOT NULL,
    PackName    VARCHAR(100) NOT NULL DEFAULT '',
    Price       DECIMAL(12,2) NOT NULL DEFAULT 0,
    PRIMARY KEY (PackNo)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- 扫码、第三方支付的交易；State 0 待确认 1 已完成
CREATE TABLE IF NOT EXISTS Pay_CodeState (
    SID         VARCHAR(40)  NOT NULL,
    ShopNo      VARCHAR(20)  NOT NULL DEFAULT '',
    PayNo       VARCHAR(20)  NOT NULL DEFAULT '',
    ExchNo      VARCHAR(40)  NOT NULL DEFAULT '',
    TradeNo     VARCHAR(40)  NOT NULL DEFAULT '',
    PayCode     VARCHAR(200) NOT NULL DEFAULT '',
    PayAmt      DECIMAL(12,2) NOT NULL DEFAULT 0,
    State       INT          NOT NULL DEFAULT 0,
    OptTime     DATETIME     NULL,
    PRIMARY KEY (SID),
    KEY (TradeNo)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- 优惠方案：DiscType 0 折扣（DiscValue 百分数）1 满减（满 LeastAmt 减 DiscValue）；PayType 限用的付款方式（空为不限）；
-- ShopInfo 门店（逗号分隔，空为全部）；BeginDay..EndDay 有效期（空为不限）
CREATE TABLE IF NOT EXISTS Disc_PrefInfo (
    PrefNo      VARCHAR(20)  NOT NULL,
    PrefName    VARCHAR(50)  NOT NULL DEFAULT '',
    DiscType    INT          NOT NULL DEFAULT 0,
    DiscValue   DECIMAL(12,2) NOT NULL DEFAULT 0,
    LeastAmt    DECIMAL(12,2) NOT NULL DEFAULT 0,
    PayType     VARCHAR(200) NOT NULL DEFAULT '',
    ShopInfo    VARCHAR(500) NOT NULL DEFAULT '',
    BeginDay    DATE         NULL,
    EndDay      DATE         NULL,
    State       INT          NOT NULL DEFAULT 1,
    PRIMARY KEY (PrefNo)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- 券类别：DiscType 见 TicketDiscType；CodeType 0 实体券自动取号 1 实体券录号 2 电子券；SendType 见 TicketSendType；
-- LeastAmt 起用金额；ValidDay 电子券有效天数；PayShop 可用门店（空为不限）
CREATE TABLE IF NOT EXISTS Ticket_TypeInfo (
    TypeNo      VARCHAR(20)  NOT NULL,
    TypeName    VARCHAR(50)  NOT NULL DEFAULT '',
    DiscType    INT          NOT NULL DEFAULT 1,
    TakeMoney   DECIMAL(12,2) NOT NULL DEFAULT 0,
    TakeDisc    DECIMAL(8,2) NOT NULL DEFAULT 100,
    CodeType    INT          NOT NULL DEFAULT 0,
    SendType    INT          NOT NULL DEFAULT 0,
    LeastAmt    DECIMAL(12,2) NOT NULL DEFAULT 0,
    ValidDay    INT          NOT NULL DEFAULT 30,
    PayShop     VARCHAR(500) NOT NULL DEFAULT '',
    PRIMARY KEY (TypeNo)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- 券：State 0 未发放 1 可用 2 已使用；CardNo 电子券所属卡
CREATE TABLE IF NOT EXISTS Ticket_Info (
    TicketNo    VARCHAR(40)  NOT NULL,
    TicketType  VARCHAR(20)  NOT NULL DEFAULT '',
    State       INT          NOT NULL DEFAULT 0,
    CardNo      VARCHAR(30)  NOT NULL DEFAULT '',
    Mobile      VARCHAR(20)  NOT NULL DEFAULT '',
    ValidTime   DATE         NULL,
    PRIMARY KEY (TicketNo),
    KEY (CardNo)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- 赠送方案（挂在优惠方案 PrefNo 上；PayNo 非空时须有该付款方式）：充值、积分，及可选商品、组合商品、券
CREATE TABLE IF NOT EXISTS Give_PlanInfo (
    PrefNo      VARCHAR(20)  NOT NULL,
    PrefName    VARCHAR(50)  NOT NULL DEFAULT '',
    PayNo       VARCHAR(20)  NOT NULL DEFAULT '',
    Income      DECIMAL(12,2) NOT NULL DEFAULT 0,
    Score       DECIMAL(12,2) NOT NULL DEFAULT 0,
    State       INT          NOT NULL DEFAULT 1,
    PRIMARY KEY (PrefNo)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- 可选商品：同一 RangeNo 的商品中共选 Num 件
CREATE TABLE IF NOT EXISTS Give_PlanProd (
    PrefNo      VARCHAR(20)  NOT NULL,
    RangeNo     VARCHAR(20)  NOT NULL,
    ProdNo      VARCHAR(20)  NOT NULL,
    Num         DECIMAL(12,3) NOT NULL DEFAULT 1,
    PRIMARY KEY (PrefNo, RangeNo, ProdNo)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- 组合商品：同一 MealNo 为一组，选其一
CREATE TABLE IF NOT EXISTS Give_PlanMeal (
    PrefNo      VARCHAR(20)  NOT NULL,
    MealNo      VARCHAR(20)  NOT NULL,
    ProdNo      VARCHAR(20)  NOT NULL,
    Num         DECIMAL(12,3) NOT NULL DEFAULT 1,
    PRIMARY KEY (PrefNo, MealNo, ProdNo)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS Give_PlanTicket (
    PrefNo      VARCHAR(20)  NOT NULL,
    TypeNo      VARCHAR(20)  NOT NULL,
    Num         INT          NOT NULL DEFAULT 1,
    PRIMARY KEY (PrefNo, TypeNo)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- ============================================================
-- 前台收银（004）：商品查找与口味、商品范围、备注、订单标记、蛋糕制作规则、配送、外卖单
-- ============================================================

-- BarCode 条码；IsWeigh 称重；ProdTast 口味组（Dict_TastInfo.TastNo，逗号分隔）；SpecNo 同规格组；ProdImg 图片路径
ALTER TABLE Dict_ProdInfo ADD COLUMN IF NOT EXISTS BarCode VARCHAR(40) NOT NULL DEFAULT '',
                          ADD COLUMN IF NOT EXISTS IsWeigh INT NOT NULL DEFAULT 0,
                          ADD COLUMN IF NOT EXISTS ProdTast VARCHAR(100) NOT NULL DEFAULT '',
                          ADD COLUMN IF NOT EXISTS SpecNo VARCHAR(20) NOT NULL DEFAULT '',
                          ADD COLUMN IF NOT EXISTS ProdImg VARCHAR(200) NOT NULL DEFAULT '';

-- 口味组：Must 必选，Multiple 可多选，ManyNum 可选份数；口味选项 Price 加价
CREATE TABLE IF NOT EXISTS Dict_TastInfo (
    TastNo      VARCHAR(20)  NOT NULL,
    TastName    VARCHAR(50)  NOT NULL DEFAULT '',
    Must        INT          NOT NULL DEFAULT 0,
    Multiple    INT          NOT NULL DEFAULT 0,
    ManyNum     INT          NOT NULL DEFAULT 0,
    PRIMARY KEY (TastNo)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS Dict_TastItem (
    TastNo      VARCHAR(20)  NOT NULL,
    PID         VARCHAR(20)  NOT NULL,
    Item        VARCHAR(50)  NOT NULL DEFAULT '',
    Price       DECIMAL(12,2) NOT NULL DEFAULT 0,
    PRIMARY KEY (TastNo, PID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- 商品范围（套餐可选商品、可改价商品）
CREATE TABLE IF NOT EXISTS Dict_ProdSelect (
    RangeNo     VARCHAR(20)  NOT NULL,
    ProdNo      VARCHAR(20)  NOT NULL,
    PRIMARY KEY (RangeNo, ProdNo)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- 常用备注；RemarType 见 RemarType
CREATE TABLE IF NOT EXISTS Dict_RemarInfo (
    RemarType   INT          NOT NULL,
    Remark      VARCHAR(100) NOT NULL,
    PRIMARY KEY (RemarType, Remark)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- 订单标记：ItemType 0 单选 1 多选；TagItem 可选标记（逗号分隔）；ShopInfo 门店（空为全部）
CREATE TABLE IF NOT EXISTS Market_TagPlan (
    PlanNo      VARCHAR(20)  NOT NULL,
    PlanName    VARCHAR(50)  NOT NULL DEFAULT '',
    ItemType    INT          NOT NULL DEFAULT 0,
    TagItem     VARCHAR(500) NOT NULL DEFAULT '',
    ShopInfo    VARCHAR(500) NOT NULL DEFAULT '',
    PRIMARY KEY (PlanNo)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- 蛋糕制作规则：ProdNo 规则商品，MakeRule 见 CakeMakeRule，MakeShop 制作门店（逗号分隔）；产能：门店每半小时可做数
CREATE TABLE IF NOT EXISTS Cake_MakeRule (
    RuleNo      VARCHAR(20)  NOT NULL,
    ProdNo      VARCHAR(20)  NOT NULL,
    MakeRule    INT          NOT NULL DEFAULT 0,
    MakeShop    VARCHAR(500) NOT NULL DEFAULT '',
    PRIMARY KEY (RuleNo, ProdNo)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS Cake_CapaPlan (
    ShopNo      VARCHAR(20)  NOT NULL,
    MakeNum     INT          NOT NULL DEFAULT 0,
    PRIMARY KEY (ShopNo)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- 配送方案（PlatType 见 DeliveryChannel；ShopInfo 门店，空为全部）与配送单
CREATE TABLE IF NOT EXISTS Delivery_PlanInfo (
    PlanNo      VARCHAR(20)  NOT NULL,
    PlanName    VARCHAR(50)  NOT NULL DEFAULT '',
    PlatType    INT          NOT NULL DEFAULT 0,
    DeliverFee  DECIMAL(12,2) NOT NULL DEFAULT 0,
    ShopInfo    VARCHAR(500) NOT NULL DEFAULT '',
    PRIMARY KEY (PlanNo)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS Delivery_OrderInfo (
    SID         VARCHAR(40)  NOT NULL,
    State       INT          NOT NULL DEFAULT 0,
    ShopNo      VARCHAR(20)  NOT NULL DEFAULT '',
    PreShopNo   VARCHAR(20)  NOT NULL DEFAULT '',
    ExchType    INT          NOT NULL DEFAULT 0,
    Consume     DECIMAL(14,2) NOT NULL DEFAULT 0,
    UserLocation VARCHAR(50) NOT NULL DEFAULT '',
    UserAddress VARCHAR(200) NOT NULL DEFAULT '',
    PlanNo      VARCHAR(20)  NOT NULL DEFAULT '',
    TradeNo     VARCHAR(40)  NOT NULL DEFAULT '',
    PRIMARY KEY (SID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- 外卖单（平台写入）：TakeType 见 BuyTakeType，State 见 BuyTakeState，AfterType/AfterState 售后
CREATE TABLE IF NOT EXISTS Take_OrderMaster (
    SID         VARCHAR(40)  NOT NULL,
    ShopNo      VARCHAR(20)  NOT NULL DEFAULT '',
    TakeType    INT          NOT NULL DEFAULT 1,
    AfterType   INT          NOT NULL DEFAULT 0,
    State       INT          NOT NULL DEFAULT 0,
    AfterState  INT          NOT NULL DEFAULT 0,
    UserFinTime VARCHAR(20)  NOT NULL DEFAULT '',
    OptTime     DATETIME     NULL,
    PRIMARY KEY (SID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS Take_OrderDetail (
    SID         VARCHAR(40)  NOT NULL,
    PID         INT          NOT NULL,
    ProdName    VARCHAR(100) NOT NULL DEFAULT '',
    ItemCnt     DECIMAL(14,3) NOT NULL DEFAULT 0,
    PRIMARY KEY (SID, PID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- 门店位置（"经度,纬度"）
ALTER TABLE Dict_ShopInfo ADD COLUMN IF NOT EXISTS Location VARCHAR(50) NOT NULL DEFAULT '';

-- 套餐：RangeType 见 PackRangeType，ShopInfo 门店（空为全部）；成员 PID 组号、ProdRange 可选商品范围、Qty 组内件数
ALTER TABLE Dict_ProdPack ADD COLUMN IF NOT EXISTS RangeType INT NOT NULL DEFAULT 0,
                          ADD COLUMN IF NOT EXISTS ShopInfo VARCHAR(500) NOT NULL DEFAULT '';

CREATE TABLE IF NOT EXISTS Dict_ProdPackItem (
    PackNo      VARCHAR(20)  NOT NULL,
    PID         VARCHAR(20)  NOT NULL,
    ProdNo      VARCHAR(20)  NOT NULL DEFAULT '',
    Qty         DECIMAL(12,3) NOT NULL DEFAULT 1,
    Price       DECIMAL(12,2) NOT NULL DEFAULT 0,
    ProdRange   VARCHAR(20)  NOT NULL DEFAULT '',
    PRIMARY KEY (PackNo, PID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- 销售单：来源、台位、会员卡、收银员、退款状态、退货单的原单；商品行的名称、类别、价格、折扣、仓库、口味、已退数；付款的溢收
ALTER TABLE Buy_SaleMaster ADD COLUMN IF NOT EXISTS SourceType INT NOT NULL DEFAULT 0,
                           ADD COLUMN IF NOT EXISTS SeatNo VARCHAR(20) NOT NULL DEFAULT '',
                           ADD COLUMN IF NOT EXISTS MealNum INT NOT NULL DEFAULT 0,
                           ADD COLUMN IF NOT EXISTS MealType INT NOT NULL DEFAULT 0,
                           ADD COLUMN IF NOT EXISTS CardNo VARCHAR(30) NOT NULL DEFAULT '',
                           ADD COLUMN IF NOT EXISTS UserNo VARCHAR(20) NOT NULL DEFAULT '',
                           ADD COLUMN IF NOT EXISTS RefundState INT NOT NULL DEFAULT 0,
                           ADD COLUMN IF NOT EXISTS RelateSID VARCHAR(32) NOT NULL DEFAULT '';
ALTER TABLE Buy_SaleDetail ADD COLUMN IF NOT EXISTS ProdName VARCHAR(100) NOT NULL DEFAULT '',
                           ADD COLUMN IF NOT EXISTS BuyType INT NOT NULL DEFAULT 0,
                           ADD COLUMN IF NOT EXISTS Price DECIMAL(12,2) NOT NULL DEFAULT 0,
                           ADD COLUMN IF NOT EXISTS ItemPrice DECIMAL(12,2) NOT NULL DEFAULT 0,
                           ADD COLUMN IF NOT EXISTS Discount INT NOT NULL DEFAULT 100,
                           ADD COLUMN IF NOT EXISTS DepNo VARCHAR(20) NOT NULL DEFAULT '',
                           ADD COLUMN IF NOT EXISTS Tast VARCHAR(200) NOT NULL DEFAULT '',
                           ADD COLUMN IF NOT EXISTS RefundCnt DECIMAL(14,3) NOT NULL DEFAULT 0;

CREATE TABLE IF NOT EXISTS Buy_SaleGive (
    SID         VARCHAR(32)  NOT NULL,
    PID         INT          NOT NULL,
    ProdNo      VARCHAR(20)  NOT NULL DEFAULT '',
    ProdName    VARCHAR(100) NOT NULL DEFAULT '',
    ItemCnt     DECIMAL(14,3) NOT NULL DEFAULT 0,
    PRIMARY KEY (SID, PID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- 挂单：StayType 见 BuyStayType；行上 TastData、PackData 为口味、套餐成员（sys.vmapTostring 文本）
CREATE TABLE IF NOT EXISTS Buy_StayMaster (
    SID         VARCHAR(32)  NOT NULL,
    ShopNo      VARCHAR(20)  NOT NULL DEFAULT '',
    StayType    INT          NOT NULL DEFAULT 0,
    SeatNo      VARCHAR(20)  NOT NULL DEFAULT '',
    MealNum     INT          NOT NULL DEFAULT 0,
    MealType    INT          NOT NULL DEFAULT 0,
    UserName    VARCHAR(50)  NOT NULL DEFAULT '',
    UserMobile  VARCHAR(20)  NOT NULL DEFAULT '',
    OptTime     DATETIME     NOT NULL,
    PRIMARY KEY (SID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS Buy_StayDetail (
    SID         VARCHAR(32)  NOT NULL,
    PID         INT          NOT NULL,
    ProdNo      VARCHAR(20)  NOT NULL DEFAULT '',
    ProdName    VARCHAR(100) NOT NULL DEFAULT '',
    BuyType     INT          NOT NULL DEFAULT 0,
    ItemCnt     DECIMAL(14,3) NOT NULL DEFAULT 0,
    Price       DECIMAL(12,2) NOT NULL DEFAULT 0,
    ItemPrice   DECIMAL(12,2) NOT NULL DEFAULT 0,
    Discount    INT          NOT NULL DEFAULT 100,
    ItemSum     DECIMAL(14,2) NOT NULL DEFAULT 0,
    DepNo       VARCHAR(20)  NOT NULL DEFAULT '',
    Tast        VARCHAR(200) NOT NULL DEFAULT '',
    Note        VARCHAR(200) NOT NULL DEFAULT '',
    CustomPrice INT          NOT NULL DEFAULT 0,
    CustomDiscount DECIMAL(8,2) NOT NULL DEFAULT 0,
    CustomFloat DECIMAL(12,2) NOT NULL DEFAULT 0,
    TastData    TEXT         NULL,
    PackData    TEXT         NULL,
    PRIMARY KEY (SID, PID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- 预订单：State 见 PreStateType，SourceType 见 BuySourceType，UserDeliver 见 BuyDeliverType，MakeType 见 PreMakeType
CREATE TABLE IF NOT EXISTS Buy_PreMaster (
    SID         VARCHAR(32)  NOT NULL,
    ExchNo      VARCHAR(40)  NOT NULL DEFAULT '',
    ShopNo      VARCHAR(20)  NOT NULL DEFAULT '',
    State       INT          NOT NULL DEFAULT 0,
    SourceType  INT          NOT NULL DEFAULT 0,
    SourceApp   INT          NOT NULL DEFAULT 0,
    RefundState INT          NOT NULL DEFAULT 0,
    SeatNo      VARCHAR(20)  NOT NULL DEFAULT '',
    MealNum     INT          NOT NULL DEFAULT 0,
    MealType    INT          NOT NULL DEFAULT 0,
    UserName    VARCHAR(50)  NOT NULL DEFAULT '',
    UserMobile  VARCHAR(20)  NOT NULL DEFAULT '',
    UserFetchName VARCHAR(50) NOT NULL DEFAULT '',
    UserFetchMobile VARCHAR(20) NOT NULL DEFAULT '',
    UserMemoStr VARCHAR(200) NOT NULL DEFAULT '',
    UserDeliver INT          NOT NULL DEFAULT 0,
    UserAddress VARCHAR(200) NOT NULL DEFAULT '',
    UserLocation VARCHAR(50) NOT NULL DEFAULT '',
    UserImg     VARCHAR(200) NOT NULL DEFAULT '',
    UserFinTime VARCHAR(20)  NOT NULL DEFAULT '',
    FinTime     VARCHAR(20)  NOT NULL DEFAULT '',
    FinShopNo   VARCHAR(20)  NOT NULL DEFAULT '',
    MakeType    INT          NOT NULL DEFAULT 0,
    MakeShopNo  VARCHAR(20)  NOT NULL DEFAULT '',
    Consume     DECIMAL(14,2) NOT NULL DEFAULT 0,
    PrePayAmt   DECIMAL(14,2) NOT NULL DEFAULT 0,
    FinPayAmt   DECIMAL(14,2) NOT NULL DEFAULT 0,
    DeliverFee  DECIMAL(12,2) NOT NULL DEFAULT 0,
    DeliverSID  VARCHAR(40)  NOT NULL DEFAULT '',
    DeliverUserNo VARCHAR(20) NOT NULL DEFAULT '',
    DiscSID     VARCHAR(40)  NOT NULL DEFAULT '',
    ShiftSID    VARCHAR(32)  NOT NULL DEFAULT '',
    OptTime     DATETIME     NOT NULL,
    PRIMARY KEY (SID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS Buy_PreDetail (
    SID         VARCHAR(32)  NOT NULL,
    PID         INT          NOT NULL,
    ProdNo      VARCHAR(20)  NOT NULL DEFAULT '',
    ProdName    VARCHAR(100) NOT NULL DEFAULT '',
    BuyType     INT          NOT NULL DEFAULT 0,
    ItemCnt     DECIMAL(14,3) NOT NULL DEFAULT 0,
    Price       DECIMAL(12,2) NOT NULL DEFAULT 0,
    ItemPrice   DECIMAL(12,2) NOT NULL DEFAULT 0,
    ItemSum     DECIMAL(14,2) NOT NULL DEFAULT 0,
    DepNo       VARCHAR(20)  NOT NULL DEFAULT '',
    Tast        VARCHAR(200) NOT NULL DEFAULT '',
    RefundCnt   DECIMAL(14,3) NOT NULL DEFAULT 0,
    PRIMARY KEY (SID, PID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- 预付与提货的付款（作废、退货时记负数）：ShiftSID 收款的班次，PayInfo 卡付的卡号、券付的券号
CREATE TABLE IF NOT EXISTS Buy_PrePay (
    SID         VARCHAR(32)  NOT NULL,
    PID         INT          NOT NULL,
    PayNo       VARCHAR(20)  NOT NULL DEFAULT '',
    PayAmt      DECIMAL(14,2) NOT NULL DEFAULT 0,
    PayInfo     VARCHAR(200) NOT NULL DEFAULT '',
    ShiftSID    VARCHAR(32)  NOT NULL DEFAULT '',
    PRIMARY KEY (SID, PID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS Buy_PreGive (
    SID         VARCHAR(32)  NOT NULL,
    PID         INT          NOT NULL,
    ProdNo      VARCHAR(20)  NOT NULL DEFAULT '',
    ProdName    VARCHAR(100) NOT NULL DEFAULT '',
    ItemCnt     DECIMAL(14,3) NOT NULL DEFAULT 0,
    PRIMARY KEY (SID, PID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- 预订顾客信息的修改记录
CREATE TABLE IF NOT EXISTS Buy_PreUserLog (
    SID         VARCHAR(32)  NOT NULL,
    FieldKay    VARCHAR(40)  NOT NULL,
    OldValue    VARCHAR(200) NOT NULL DEFAULT '',
    NewValue    VARCHAR(200) NOT NULL DEFAULT '',
    OptTime     DATETIME     NOT NULL,
    KEY (SID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- 外部提货码（EX 开头）→ 预订单；State 1 已核销
CREATE TABLE IF NOT EXISTS Buy_ExtendOrder (
    Code        VARCHAR(40)  NOT NULL,
    SID         VARCHAR(32)  NOT NULL DEFAULT '',
    State       INT          NOT NULL DEFAULT 0,
    PRIMARY KEY (Code)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- 支付平台接口参数
CREATE TABLE IF NOT EXISTS Pay_InterParam (
    InterNo     VARCHAR(20)  NOT NULL,
    ParamKay    VARCHAR(40)  NOT NULL,
    ParamValue  VARCHAR(200) NOT NULL DEFAULT '',
    PRIMARY KEY (InterNo, ParamKay)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- 抽奖兑奖码（中奖的赠送方案 PrefNo，State 1 已兑）与兑出的赠品
CREATE TABLE IF NOT EXISTS Give_DrawInfo (
    DrawCode    VARCHAR(40)  NOT NULL,
    DrawNo      VARCHAR(20)  NOT NULL DEFAULT '',
    DrawName    VARCHAR(50)  NOT NULL DEFAULT '',
    PrefNo      VARCHAR(20)  NOT NULL DEFAULT '',
    State       INT          NOT NULL DEFAULT 0,
    PRIMARY KEY (DrawCode)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS Give_DrawLog (
    DrawCode    VARCHAR(40)  NOT NULL,
    ShopNo      VARCHAR(20)  NOT NULL DEFAULT '',
    ItemNo      VARCHAR(20)  NOT NULL DEFAULT '',
    ItemName    VARCHAR(100) NOT NULL DEFAULT '',
    ItemCnt     DECIMAL(14,3) NOT NULL DEFAULT 0,
    OptTime     DATETIME     NOT NULL,
    KEY (DrawCode)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- 班次收的各笔付款：销售与退货、预订的预付与提货、会员卡充值
CREATE OR REPLACE VIEW Rare_ShiftPay AS
    SELECT m.ShiftSID, p.PayNo, p.PayAmt FROM Buy_SalePay p JOIN Buy_SaleMaster m ON m.SID = p.SID
    UNION ALL SELECT ShiftSID, PayNo, PayAmt FROM Buy_PrePay
    UNION ALL SELECT o.ShiftSID, p.PayNo, p.PayAmt FROM Card_IncomePay p JOIN Card_IncomeOrder o ON o.IncomeSID = p.IncomeSID;

-- 跨机互斥锁（过期时间前有效）
CREATE TABLE IF NOT EXISTS Syem_MutexLock (
    LockName    VARCHAR(40)  NOT NULL,
    LockKay     VARCHAR(40)  NOT NULL,
    ExpireTime  DATETIME     NOT NULL,
    PRIMARY KEY (LockName, LockKay)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;
