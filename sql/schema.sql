-- TorteRia 数据库结构（MariaDB，InnoDB，utf8mb4）
-- 每个部分一节；后续部分在文末追加自己的表。

-- ============================================================
-- 系统：业务、门店、用户与角色、系统参数、设备配置（issue 3）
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

-- 门店仓库（部门）；IsSale=1 为销售仓
CREATE TABLE IF NOT EXISTS Dict_ShopDep (
    DepNo       VARCHAR(20)  NOT NULL,
    DepName     VARCHAR(100) NOT NULL DEFAULT '',
    ShopNo      VARCHAR(20)  NOT NULL DEFAULT '',
    IsSale      INT          NOT NULL DEFAULT 0,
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
    ConfigName  VARCHAR(100) NOT NULL DEFAULT '',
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
-- 字典：付款方式、商品（issue 3 的起步数据；相关部分可加列）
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
