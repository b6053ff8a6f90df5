-- TorteRia 起步数据；每个部分一节，后续部分在文末追加。

-- ============================================================
-- 系统
-- ============================================================

-- 一家总部业务（BusinType 3 = Corp），一家门店，一个仓库
INSERT INTO Syem_BusinInfo (BusinNo, BusinName, BusinType) VALUES ('0001', '示例烘焙', 3);
INSERT INTO Dict_ShopInfo (ShopNo, ShopName, BusinNo) VALUES ('1001', '示例一店', '0001');
INSERT INTO Dict_ShopDep (DepNo, DepName, ShopNo) VALUES ('100101', '一店销售仓', '1001');

-- 管理员角色拥有全部功能；用户 admin / 密码 admin（SHA-256）
INSERT INTO Syem_RoleInfo (RoleNo, RoleName, IsAll) VALUES ('01', '管理员', 1);
INSERT INTO Syem_UserInfo (UserNo, UserName, Password, RoleNo, State) VALUES
    ('admin', '管理员', '8c6976e5b5410415bde908bd4dee15dfb167a9c873fc4bb8a81f6f2ab448a918', '01', 1);
INSERT INTO Syem_RoleItem (RoleNo, ItemKay, ItemValue) VALUES
    ('01', 'PriceEditUse', '1'),
    ('01', 'PriceEditProd', ''),
    ('01', 'DiscountUse', '1'),
    ('01', 'DiscountMin', '0'),
    ('01', 'FloatUse', '1'),
    ('01', 'FloatMax', '100'),
    ('01', 'CardEdit', 'Pass'),
    ('01', 'ChieOrderInfo', ''),
    ('01', 'MoveTypeInfo', '');

-- 门店缺省设备配置（Mac 为空，任何本机均取此行）：SaleModu 0 = 现购收银
INSERT INTO Syem_DeviceConfig (ShopNo, Mac, SaleModu) VALUES ('1001', '', 0);

-- 系统参数（代码读取的键），行尾注释为参数名称
INSERT INTO Syem_ConfigInfo (ConfigKay, ConfigValue) VALUES
    ('CorporateName', '示例烘焙'),         -- 公司名称
    ('ShopFullScreen', '0'),           -- 前台全屏
    ('ShopQueryDayMax', '31'),         -- 门店查询最大天数
    ('CardFindLike', '0'),             -- 卡号模糊查找
    ('CardPayCodeExpire', '60'),       -- 会员码有效秒数
    ('CardIncomeCustom', '1'),         -- 充值自定义金额
    ('CardLaunchMobile', '0'),         -- 发卡须填手机
    ('CardNoVerif', ''),               -- 须验卡的操作
    ('ChieBuyShopLimit', ''),          -- 大客户限门店
    ('ChieOtherShopHide', '0'),        -- 隐藏他店大客户
    ('CouponMeituanAmt', '0'),         -- 美团券金额取法
    ('DouyinNotCodeFin', '0'),         -- 抖音无码提货
    ('DouyinOrderFin', '0'),           -- 抖音订单提货
    ('DeliveryFeePay', '0'),           -- 配送费提取
    ('DeliveryStateVerif', ''),        -- 配送状态校验
    ('PayCodeRemedyDay', '3'),         -- 扫码补单天数
    ('PreFinDisc', '0'),               -- 预订提货折扣
    ('PreMakeShop', ''),               -- 预订生产门店
    ('PreStayNot', '0'),               -- 预订不挂单
    ('PreUserInfo', ''),               -- 预订顾客信息
    ('PurcArriveEditPrice', '0'),      -- 到货可改价
    ('SaleCustomPriceDiscount', '0'),  -- 自定价参与折扣
    ('SalePartRefund', '1'),           -- 部分退货
    ('SaleProdNum', ''),               -- 销售数量
    ('SaleSearchTipType', '0'),        -- 搜索提示类型
    ('SaleStayNot', '0'),              -- 销售不挂单
    ('SaleWeightRoundTyep', '0'),      -- 称重取整
    ('ShiftAutoPrint', '0'),           -- 交班自动打印
    ('ShiftModeType', '0'),            -- 交班方式
    ('TrackLevelType', '0');           -- 追溯级别

-- ============================================================
-- 字典：付款方式、商品
-- ============================================================

INSERT INTO Dict_PayType (PayNo, PayName, State) VALUES
    ('0', '现金', 1),
    ('1', '卡支付', 1),
    ('2', '券支付', 1),
    ('9901', '支付宝', 1),
    ('9902', '微信支付', 1),
    ('9815', '抖音券', 1);

INSERT INTO Dict_ProdInfo (ProdNo, ProdName, Unit, Price, State) VALUES
    ('100001', '法式长棍', '个', 12.00, 1),
    ('100002', '牛角包', '个', 8.50, 1),
    ('100003', '全麦吐司', '袋', 15.00, 1),
    ('100004', '提拉米苏', '块', 22.00, 1),
    ('100005', '芝士蛋糕 6寸', '个', 128.00, 1);

-- ============================================================
-- 经营管理：第二家门店（分店填报、分店考核），考核取数的几张销售单
-- ============================================================

INSERT INTO Dict_ShopInfo (ShopNo, ShopName, BusinNo) VALUES ('1002', '示例二店', '0001');

-- ExchType 0 = 销售；2025-01-06 为周一
INSERT INTO Buy_SaleMaster (SID, ShopNo, ExchType, Consume, OptTime) VALUES
    ('S250106001', '1001', 0, 46.00, '2025-01-06 10:15:00'),
    ('S250106002', '1001', 0, 128.00, '2025-01-06 15:30:00'),
    ('S250107001', '1002', 0, 34.00, '2025-01-07 09:05:00');
INSERT INTO Buy_SaleDetail (SID, PID, ProdNo, ItemCnt, ItemSum) VALUES
    ('S250106001', 1, '100001', 2, 24.00),
    ('S250106001', 2, '100004', 1, 22.00),
    ('S250106002', 1, '100005', 1, 128.00),
    ('S250107001', 1, '100002', 4, 34.00);
INSERT INTO Buy_SalePay (SID, PID, PayNo, PayAmt) VALUES
    ('S250106001', 1, '0', 46.00),
    ('S250106002', 1, '9902', 128.00),
    ('S250107001', 1, '0', 34.00);

-- ============================================================
-- 数据分析：一个分析报表类别
-- ============================================================

INSERT INTO Analy_DesignCate (CateNo, CateName, PareNo) VALUES
    ('01', '销售分析', '');

-- ============================================================
-- 采购：商品类别与包装单位、供应商与厂家、付款账户、库位，
-- 及导入计划用的一张已审核要货单（今天）
-- ============================================================

INSERT INTO Dict_ProdCate (CateNo, CateName, PareNo) VALUES ('01', '面包', ''), ('02', '蛋糕', '');
UPDATE Dict_ProdInfo SET CateNo = '01', ExpDay = 3 WHERE ProdNo IN ('100001', '100002', '100003');
UPDATE Dict_ProdInfo SET CateNo = '02', ExpDay = 2 WHERE ProdNo IN ('100004', '100005');
INSERT INTO Dict_ProdUnit (ProdNo, UnitType, UnitName, UnitRate, OrderType) VALUES ('100003', 1, '箱', 20, '');

INSERT INTO Purc_SuppCate (CateNo, CateName, PareNo) VALUES ('01', '原料供应商', '');
INSERT INTO Purc_SuppInfo (SuppNo, SuppName, CateNo, AllowManua, Mobile, ContactName) VALUES
    ('S001', '示例面包供应商', '01', 1, '13800000001', '张三'),
    ('S002', '示例蛋糕供应商', '01', 1, '13800000002', '李四');
INSERT INTO Purc_SuppProd (SuppNo, ProdNo, Price, MinNum) VALUES
    ('S001', '100001', 6.00, 0), ('S001', '100002', 4.00, 0), ('S001', '100003', 8.00, 0),
    ('S002', '100003', 8.50, 0), ('S002', '100004', 12.00, 0), ('S002', '100005', 70.00, 0);

INSERT INTO Purc_VenderCate (CateNo, CateName, PareNo) VALUES ('01', '食品厂', '');
INSERT INTO Purc_VenderInfo (VenderNo, VenderName, CateNo) VALUES ('V001', '示例食品厂', '01');
INSERT INTO Purc_VenderProd (VenderNo, ProdNo) VALUES ('V001', '100001'), ('V001', '100003');

INSERT INTO Purc_BankType (BankNo, BankName, Disable) VALUES ('01', '基本账户', 0);
INSERT INTO Dict_ShopDep (DepNo, DepName, ShopNo) VALUES ('100201', '二店仓库', '1002');

INSERT INTO Depot_LocatInfo (LocatNo, LocatName, ShopNo) VALUES ('L01', '一号货架', '1001');
INSERT INTO Depot_LocatProd (LocatNo, ProdNo) VALUES ('L01', '100001'), ('L01', '100003');

INSERT INTO Need_BatchInfo (BatchNo, BatchName) VALUES ('01', '早班'), ('02', '晚班');
INSERT INTO Need_ShopMaster (SID, NeedNo, ShopNo, NeedShop, BatchNo, NeedTime, AuditFlag, AuditTime, AuditSum, MakeSum) VALUES
    ('NEED00000001', 'YH0001', '1001', '1001', '01', CURDATE(), 1, NOW(), 120.00, 0);
INSERT INTO Need_ShopDetail (SID, ProdNo, Price, NeedQty, AuditQty) VALUES
    ('NEED00000001', '100001', 6.00, 10, 10),
    ('NEED00000001', '100004', 12.00, 5, 5);

-- ============================================================
-- 前台单据查询（003）
-- ============================================================

-- 门店缺省设备配置的钱箱端口
UPDATE Syem_DeviceConfig SET CashBox = 'COM1' WHERE ShopNo = '1001' AND Mac = '';

-- ============================================================
-- 前台公用对话框（001）
-- ============================================================

INSERT INTO Dict_ShopArea (AreaNo, AreaName) VALUES ('01', '浦东'), ('02', '浦西');
UPDATE Dict_ShopInfo SET AreaNo = '01' WHERE ShopNo = '1001';
UPDATE Dict_ShopInfo SET AreaNo = '02' WHERE ShopNo = '1002';

-- 一店本机通用的读卡器与秤：替身设备读程序目录下的这两个文件（卡号、重量）
INSERT INTO Syem_DeviceInfo (ShopNo, Mac, HardType, Port) VALUES ('1001', '', 1, 'Scale.txt'), ('1001', '', 2, 'CardReader.txt');

-- 称重的芝士蛋糕带 0.05 千克托盘，可用两种扣皮箱
UPDATE Dict_ProdInfo SET PackWeigh = 0.05 WHERE ProdNo = '100005';
INSERT INTO Dict_ProdPeel (ShopNo, ProdNo, BoxNo, BoxName, BoxWeigh) VALUES
    ('', '100005', 'B1', '小托盘', 0.05),
    ('1001', '100005', 'B2', '周转箱', 1.20);

-- 卡种：普通卡（手机号查卡须密码）、储值卡（必须设密码，只在一店支付）
INSERT INTO Card_TypeInfo (TypeNo, TypeName, PassType, FindType, PayShop) VALUES
    ('01', '普通会员卡', 0, 0, ''),
    ('02', '储值卡', 1, 2, '1001');
-- 卡 80000001 密码 123456；手机 13800001111 有两张卡；80000003 未设密码
INSERT INTO Card_Info (CardNo, CardType, Name, Mobile, CardPass, ReadType, Balance, Score) VALUES
    ('80000001', '01', '张三', '13800001111', '8d969eef6ecad3c29a3a629280e686cf0c3f5d5a86aff3ca12020c923adc6c92', 0, 200.00, 35.00),
    ('80000002', '02', '张三', '13800001111', '', 0, 50.00, 0),
    ('80000003', '02', '李四', '13900002222', '', 0, 0, 0);

-- ============================================================
-- 前台大客户（006）
-- ============================================================

INSERT INTO Chie_Info (ChieNo, ChieName, Mobile, ContactName, ContactMobile, ShopNo) VALUES
    ('C001', '示例食品公司', '021-5550001', '王经理', '13900000001', '1001'),
    ('C002', '示例酒店', '021-5550002', '李主管', '13900000002', '1002');
INSERT INTO Chie_Account (ChieNo, Balance) VALUES ('C001', 500.00);
INSERT INTO Chie_BuyMaster (SID, ExchNo, ChieNo, ShopNo, Consume, RefundSum, PaySum, OptTime) VALUES
    ('CB0001', 'KH0001', 'C001', '1001', 300.00, 20.00, 100.00, NOW()),
    ('CB0002', 'KH0002', 'C001', '1001', 80.00, 0, 80.00, NOW());
INSERT INTO Chie_PreMaster (SID, ExchNo, ChieNo, ShopNo, FinShopNo, PreSum, DeliSum, State, FinTime) VALUES
    ('CP0001', 'KY0001', 'C001', '1001', '1001', 260.00, 0, 0, NOW());

-- ============================================================
-- 前台班次交接（011）
-- ============================================================

INSERT INTO Rare_BankInfo (ShopNo, BankNo, BankName) VALUES ('1001', '01', '工商银行浦东支行');

-- ============================================================
-- 出入库单据（009）
-- ============================================================

-- 一店另有原料仓；管理员可做盘点单 PD01
INSERT INTO Dict_ShopDep (DepNo, DepName, ShopNo) VALUES ('100102', '一店原料仓', '1001');
INSERT INTO Syem_RoleItem (RoleNo, ItemKay, ItemValue) VALUES ('01', 'DepotRole', ''), ('01', 'MakeInvenType', 'PD01');

-- 业务类型（MoveType 0 配送 1 调拨出库 2 调拨入库 3 领用入库 4 盘点 5 采购入库）
INSERT INTO Move_HandType (MoveType, HandType, HandName, ShopInfo, DepInfo, InShopInfo, InDepInfo) VALUES
    (0, '01', '门店配送', '', '100101', '', ''),
    (1, '01', '门店调拨', '', '', '', ''),
    (2, '01', '配送收货', '', '100101', '', ''),
    (3, '01', '原料领用', '', '100102', '', ''),
    (3, '02', '成品领用', '1002', '', '', ''),
    (4, '01', '月末盘点', '', '', '', ''),
    (5, '01', '采购入库', '', '100102', '', '');

INSERT INTO Move_InvenInfo (InvenNo, InvenName, ShopNo, DepNo, State) VALUES
    ('PD01', '一店月末盘点', '1001', '100101', 0),
    ('PD02', '一店上月盘点', '1001', '100102', 1);

INSERT INTO Move_ProdTemp (TempNo, TempName, MoveType, HandType, ShopInfo) VALUES
    ('T01', '面包配送', 0, '', ''),
    ('T02', '原料领用', 3, '01', '1001');
INSERT INTO Move_ProdTempDetail (TempNo, ProdNo, Qty) VALUES
    ('T01', '100001', 10), ('T01', '100002', 5), ('T02', '100003', 2);

-- 二店配送给一店、待一店调拨入库的单据
INSERT INTO Move_OrderMaster (SID, MoveNo, MoveType, HandType, ShopNo, OutShopNo, OutDepNo, InShopNo, InDepNo, OptTime) VALUES
    ('MOVE0001', 'YD0001', 0, '01', '1002', '1002', '100201', '1001', '100101', NOW());
INSERT INTO Move_OrderDetail (SID, ProdNo, Qty, Price, Amt) VALUES
    ('MOVE0001', '100001', 4, 12.00, 48.00), ('MOVE0001', '100004', 1, 22.00, 22.00);

-- ============================================================
-- 前台会员卡（005）
-- ============================================================

-- 储值卡打折、按金额积分，可读写的密码卡，只在一店发行；80000020 是制好未发行的储值卡
UPDATE Card_TypeInfo SET DiscType = 2, ScoreType = 1, ReadType = 3, IssueShop = '1001' WHERE TypeNo = '02';
INSERT INTO Card_Info (CardNo, CardType, State, ReadType) VALUES ('80000020', '02', 0, 3);
INSERT INTO Card_TagInfo (TagNo, TagName) VALUES ('T1', '常客'), ('T2', '生日蛋糕');
INSERT INTO Card_Tag (CardNo, TagNo) VALUES ('80000001', 'T1');
INSERT INTO Card_BeneType (BeneNo, BeneName) VALUES ('B1', '生日九折'), ('B2', '免费配送');
INSERT INTO Card_Bene (CardNo, BeneNo, ValidTime) VALUES ('80000001', 'B1', '2099-12-31'), ('80000001', 'B2', '2020-01-01');
-- 充 100 送 10 元；充 500 送 60 元和 100 积分、送权益 B2（储值卡，只用现金或支付宝）
INSERT INTO Card_IncomeInfo (IncomeNo, IncomeName, CardType, IncomeAmt, DonateAmt, DonateScore, DonateBene, LimitPay) VALUES
    ('I100', '充100送10', '', 100, 10, 0, '', ''),
    ('I500', '充500送60', '02', 500, 60, 100, 'B2', '0,9901');
-- 充 200 送面包两选一和一张五元券（赠送选择）
INSERT INTO Card_IncomeInfo (IncomeNo, IncomeName, IncomeAmt, DonateProd, DonateTicket) VALUES ('I200', '充200送面包', 200, '100001,100002', 'T03');
INSERT INTO Syem_ShopConfig (ShopNo, ConfigKay, ConfigValue) VALUES ('1001', 'CardIncomeMin', '50'), ('1001', 'CardIncomeCustom', '1');

-- ============================================================
-- 支付与赠送（010、007）
-- ============================================================

-- 付款方式：现金、卡、券、扫码与抖音券在收银台直接列出；美团券、有赞券与卡在"更多支付"
UPDATE Dict_PayType SET IsQuick = 1, PayMode = 0 WHERE PayNo = '0';
UPDATE Dict_PayType SET IsQuick = 1, PayMode = 1 WHERE PayNo = '1';
UPDATE Dict_PayType SET IsQuick = 1, PayMode = 2 WHERE PayNo = '2';
UPDATE Dict_PayType SET IsQuick = 1, PayMode = 4 WHERE PayNo IN ('9901', '9902');
UPDATE Dict_PayType SET IsQuick = 1, IsSurplus = 1 WHERE PayNo = '9815';
INSERT INTO Dict_PayType (PayNo, PayName, State, IsQuick, IsSurplus, MutexPay, LimitAmt) VALUES
    ('9805', '美团券', 1, 0, 1, '9815', 0),
    ('9819', '有赞券', 1, 0, 1, '', 0),
    ('9824', '有赞卡', 1, 0, 0, '', 0),
    ('9001', '内部挂账', 1, 0, 0, '', 50);
UPDATE Card_TypeInfo SET ScoreRate = 1 WHERE TypeNo = '01';
-- 普通卡每 10 分抵 1 元
INSERT INTO Card_ScorePay (TypeNo, Score, PayAmt) VALUES ('01', 10, 1);

-- 优惠方案：九折；满 100 减 10（带赠送）；会员卡专享九五折
INSERT INTO Disc_PrefInfo (PrefNo, PrefName, DiscType, DiscValue, LeastAmt, PayType) VALUES
    ('P01', '全场九折', 0, 90, 0, ''),
    ('P02', '满100减10', 1, 10, 100, ''),
    ('P03', '会员卡九五折', 0, 95, 0, '1');

-- 券类别：10 元现金券（实体，赠送时录号）、九折电子券（绑卡）、5 元现金券（实体，赠送时自动取号）
INSERT INTO Ticket_TypeInfo (TypeNo, TypeName, DiscType, TakeMoney, TakeDisc, CodeType, SendType, LeastAmt) VALUES
    ('T01', '十元现金券', 1, 10, 100, 1, 0, 0),
    ('T02', '九折电子券', 0, 0, 90, 2, 0, 50),
    ('T03', '五元现金券', 1, 5, 100, 0, 0, 0);
INSERT INTO Ticket_Info (TicketNo, TicketType, State, CardNo, ValidTime) VALUES
    ('Q0001', 'T01', 1, '', '2099-12-31'),
    ('Q0002', 'T01', 0, '', '2099-12-31'),
    ('Q0003', 'T01', 2, '', '2099-12-31'),
    ('Q0004', 'T01', 1, '', '2020-01-01'),
    ('Q0005', 'T03', 0, '', '2099-12-31'),
    ('V0001', 'T02', 1, '80000001', '2099-12-31');

-- 满 100 减 10 送：面包两选一 1 件、组合商品两选一、十元现金券 1 张（录号）
INSERT INTO Give_PlanInfo (PrefNo, PrefName) VALUES ('P02', '满100减10');
INSERT INTO Give_PlanProd (PrefNo, RangeNo, ProdNo, Num) VALUES ('P02', '1', '100001', 1), ('P02', '1', '100002', 1);
INSERT INTO Give_PlanMeal (PrefNo, MealNo, ProdNo, Num) VALUES ('P02', 'M1', '100003', 1), ('P02', 'M2', '100004', 2);
INSERT INTO Give_PlanTicket (PrefNo, TypeNo, Num) VALUES ('P02', 'T01', 1);

-- ============================================================
-- 前台收银（004）：销售仓、台位、饮品（带口味）、套餐、标记、备注
-- ============================================================

INSERT INTO Syem_ShopConfig (ShopNo, ConfigKay, ConfigValue) VALUES
    ('1001', 'SaleDepNo', '100101'),
    ('1001', 'SeatNumber', 'A1,A2,B1');
INSERT INTO Syem_ConfigInfo (ConfigKay, ConfigValue) VALUES ('SaleScaleHead', '2');   -- 条码秤码前缀
UPDATE Dict_ProdInfo SET IsWeigh = 1 WHERE ProdNo = '100005';                        -- 芝士蛋糕按秤重卖

INSERT INTO Dict_ProdCate (CateNo, CateName, PareNo) VALUES ('03', '饮品', '');
INSERT INTO Dict_ProdInfo (ProdNo, ProdName, Unit, Price, State, CateNo, BarCode, ProdTast) VALUES
    ('100006', '拿铁咖啡', '杯', 18.00, 1, '03', '6900000000063', 'T1,T2');
INSERT INTO Dict_TastInfo (TastNo, TastName, Must, Multiple, ManyNum) VALUES
    ('T1', '温度', 1, 0, 0),
    ('T2', '加料', 0, 1, 0);
INSERT INTO Dict_TastItem (TastNo, PID, Item, Price) VALUES
    ('T1', '1', '热', 0), ('T1', '2', '冰', 0), ('T2', '3', '加奶油', 2.00);

-- 套餐：P001 固定成员；P002 面包任选 2 件（商品范围 R1）
INSERT INTO Dict_ProdPack (PackNo, PackName, Price, RangeType) VALUES
    ('P001', '早餐套餐', 20.00, 0),
    ('P002', '面包任选', 18.00, 1);
INSERT INTO Dict_ProdPackItem (PackNo, PID, ProdNo, Qty, Price, ProdRange) VALUES
    ('P001', '1', '100002', 1, 8.50, ''),
    ('P001', '2', '100003', 1, 15.00, ''),
    ('P002', '1', '', 2, 0, 'R1');
INSERT INTO Dict_ProdSelect (RangeNo, ProdNo) VALUES ('R1', '100001'), ('R1', '100002');

INSERT INTO Market_TagPlan (PlanNo, PlanName, ItemType, TagItem) VALUES ('TG1', '蛋糕用途', 0, '生日,纪念日,节日');
INSERT INTO Dict_RemarInfo (RemarType, Remark) VALUES (1, '少糖'), (1, '不要刀叉');

-- ============================================================
-- 前台预订、扫码提货、外卖（004）
-- ============================================================

-- 抽奖兑奖码：中奖的是赠送方案 P02；美团券接口的参数
INSERT INTO Give_DrawInfo (DrawCode, DrawNo, DrawName, PrefNo, State) VALUES ('DRAW0001', 'D01', '周年抽奖', 'P02', 0);
INSERT INTO Pay_InterParam (InterNo, ParamKay, ParamValue) VALUES ('9805', 'AppKey', 'mt-key'), ('9805', 'AppSecret', 'mt-secret');
-- 芝士蛋糕由一店制作，一店每半小时能做 2 个
INSERT INTO Cake_MakeRule (RuleNo, ProdNo, MakeRule, MakeShop) VALUES ('MR1', '100005', 0, '1001');
INSERT INTO Cake_CapaPlan (ShopNo, MakeNum) VALUES ('1001', 2);
-- 同城配送方案：配送费 5 元（配送平台为替身）
INSERT INTO Delivery_PlanInfo (PlanNo, PlanName, PlatType, DeliverFee) VALUES ('D1', '同城配送', 1, 5.00);

-- ============================================================
-- 配送预订
-- ============================================================

-- 一店的经纬度（"经度,纬度"），在地址替身所列上海各地址附近，送货地址选择才能打开
UPDATE Dict_ShopInfo SET Location = '121.5000,31.2300' WHERE ShopNo = '1001';
