-- TorteRia 起步数据；每个部分一节，后续部分在文末追加。

-- ============================================================
-- 系统（issue 3）
-- ============================================================

-- 一家总部业务（BusinType 3 = Corp），一家门店，一个销售仓
INSERT INTO Syem_BusinInfo (BusinNo, BusinName, BusinType) VALUES ('0001', '示例烘焙', 3);
INSERT INTO Dict_ShopInfo (ShopNo, ShopName, BusinNo) VALUES ('1001', '示例一店', '0001');
INSERT INTO Dict_ShopDep (DepNo, DepName, ShopNo, IsSale) VALUES ('100101', '一店销售仓', '1001', 1);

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

-- 系统参数（代码读取的键）
INSERT INTO Syem_ConfigInfo (ConfigKay, ConfigName, ConfigValue) VALUES
    ('CorporateName', '公司名称', '示例烘焙'),
    ('ShopFullScreen', '前台全屏', '0'),
    ('ShopQueryDayMax', '门店查询最大天数', '31'),
    ('CardFindLike', '卡号模糊查找', '0'),
    ('CardPayCodeExpire', '会员码有效秒数', '60'),
    ('CardIncomeCustom', '充值自定义金额', '1'),
    ('CardLaunchMobile', '发卡须填手机', '0'),
    ('CardNoVerif', '须验卡的操作', ''),
    ('ChieBuyShopLimit', '大客户限门店', ''),
    ('ChieOtherShopHide', '隐藏他店大客户', '0'),
    ('CouponMeituanAmt', '美团券金额取法', '0'),
    ('DouyinNotCodeFin', '抖音无码提货', '0'),
    ('DouyinOrderFin', '抖音订单提货', '0'),
    ('DeliveryFeePay', '配送费提取', '0'),
    ('DeliveryStateVerif', '配送状态校验', ''),
    ('PayCodeRemedyDay', '扫码补单天数', '3'),
    ('PreFinDisc', '预订提货折扣', '0'),
    ('PreMakeShop', '预订生产门店', ''),
    ('PreStayNot', '预订不挂单', '0'),
    ('PreUserInfo', '预订顾客信息', ''),
    ('PurcArriveEditPrice', '到货可改价', '0'),
    ('SaleCustomPriceDiscount', '自定价参与折扣', '0'),
    ('SalePartRefund', '部分退货', '1'),
    ('SaleProdNum', '销售数量', ''),
    ('SaleSearchTipType', '搜索提示类型', '0'),
    ('SaleStayNot', '销售不挂单', '0'),
    ('SaleWeightRoundTyep', '称重取整', '0'),
    ('ShiftAutoPrint', '交班自动打印', '0'),
    ('ShiftModeType', '交班方式', '0'),
    ('TrackLevelType', '追溯级别', '0');

-- ============================================================
-- 字典：付款方式、商品（issue 3）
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
