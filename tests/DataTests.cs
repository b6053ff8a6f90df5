/*
 * Runs data-layer checks straight against the test database, with no views. It covers batched
 * updates and deletes by key lists, filtered and ordered reads, sign-in, role-based function
 * rights and config defaults. The static constructor sets the database name before any test builds
 * a connection, and every test here builds one.
 */
using System.Linq;
using ModuBase;
using ModuBusin;
using ModuConfig;
using ModuData;
using ModuHandleBase;
using Xunit;

// 数据层，在 .ci/run 新建的 torteria_test 库上
public class DataTests
{
    static DataTests()
    {
        Config.Load(null);
        Config.DBName = "torteria_test";
    }

    private static vstring Sorted(vstring List)
    {
        // Compares key lists regardless of the order in which the database returns rows.
        return new vstring(List.OrderBy(s => s).ToArray());
    }

    [Fact]
    public void BatchByKeyListChangesExactlyThoseRows()
    {
        BaseDB DB = new ConnectManag().GetServerDB();
        // Builds 450 keys, T000 to T449, padded to three digits so they sort as text in numeric
        // order.
        vstring All = new vstring(Enumerable.Range(0, 450).Select(i => "T" + i.ToString("000")).ToArray());
        // Keeps the indexes not divisible by 3, which is 300 of the 450 keys. The other 150 stay
        // untouched, to show that the batch changes only its own rows.
        vstring Pick = new vstring(All.Where((s, i) => i % 3 != 0).ToArray());
        DBWhere AllWhere = new DBWhere("ProdNo", All);

        DBSql Sql = new DBSql();
        // Clearing the keys first lets the test run again after an aborted run.
        Sql.AddDel("Dict_ProdInfo", AllWhere);
        vmap Rows = All.ToVmap("ProdNo");
        // The quote in the name checks that inserted text is escaped; below, it is read back
        // unchanged.
        Rows.AddExtend(new smap("ProdName", "测试'品", "Unit", "个"));
        Sql.AddInsert("Dict_ProdInfo", Rows);
        Assert.True(DB.ExecyteSQL(Sql, true));

        // 如 SuppBatchBox：每 200 个编号一句
        Sql = new DBSql();
        // Split(200) turns the 300 keys into parts of 200 and 100, and each part gets its own
        // update.
        foreach (vstring Part in Pick.Split(200)) Sql.AddUp("Dict_ProdInfo", new smap("Unit", "批", "Price", "1.5"), new DBWhere("ProdNo", Part));
        Assert.True(DB.ExecyteSQL(Sql, true));
        vmap Data = DB.GetSqlTable("Dict_ProdInfo", AllWhere);
        Assert.Equal(450, Data.size());
        // Price reads back with two decimals, so 1.5 becomes 1.50.
        Assert.Equal(Sorted(Pick), Sorted(Data.Where(s => s["Unit"] == "批" && s["Price"] == "1.50").Tovstring("ProdNo")));
        Assert.Equal("测试'品", Data.GetTop()["ProdName"]);
        // Seed products outside the key list keep their unit.
        Assert.Empty(DB.GetSqlTable("Dict_ProdInfo", new DBWhere("ProdNo", "100001,100002,100003,100004,100005".separ())).Where(s => s["Unit"] == "批"));

        Sql = new DBSql();
        foreach (vstring Part in Pick.Split(200)) Sql.AddDel("Dict_ProdInfo", new DBWhere("ProdNo", Part));
        Assert.True(DB.ExecyteSQL(Sql, true));
        // After the chunked delete, only the 150 keys whose index is divisible by 3 remain.
        Assert.Equal(Sorted(new vstring(All.Except(Pick).ToArray())), Sorted(DB.GetSqlTable("Dict_ProdInfo", AllWhere).Tovstring("ProdNo")));

        Sql = new DBSql();
        Sql.AddDel("Dict_ProdInfo", AllWhere);
        Assert.True(DB.ExecyteSQL(Sql, true));
    }

    [Fact]
    public void GetSqlTableFiltersAndOrders()
    {
        BaseDB DB = new ConnectManag().GetServerDB();
        DBWhere Where = new DBWhere();
        Where.AddIn("ProdNo", "100001,100002,100003,100004");
        Where.Add("Price", "8", "20");
        // The Price range 8 to 20 keeps three of the four listed products, and Price DESC orders
        // them 15, 12, 8.50.
        vmap Data = DB.GetSqlTable("Dict_ProdInfo", "ProdNo,Price", Where, "Price DESC");
        Assert.Equal("100003,100001,100002", Data.Tovstring("ProdNo").ToStr(","));
        Assert.Equal("15.00,12.00,8.50", Data.Tovstring("Price").ToStr(","));
    }

    [Fact]
    public void SignInChecksPassword()
    {
        ConnectManag Connect = new ConnectManag();
        string Err;
        Assert.False(new SignManag(Connect).SignIn("admin", "wrong", out Err));
        Assert.NotEqual("", Err);
        // A failed sign-in stores no sign info on the connection.
        Assert.Null(Connect.GetSignInfo());

        Assert.True(new SignManag(Connect).SignIn(Config.UserNo, Config.UserPass, out Err), Err);
        smap Sign = Connect.GetSignInfo();
        Assert.Equal("示例一店-1001  管理员", Sign["ShopName"] + "-" + Sign["ShopNo"] + "  " + Sign["UserName"]);
        // The signed-in business number resolves to Corp.
        Assert.Equal(BusinType.Corp, BusinOpera.GetBusinType(Connect.GetBusinNo()));
    }

    [Fact]
    public void FunHandleFollowsRole()
    {
        BaseDB DB = new ConnectManag().GetServerDB();
        DBSql Sql = new DBSql();
        Sql.AddDel("Syem_UserInfo", new DBWhere("UserNo", "cashier"));
        Sql.AddDel("Syem_RoleInfo", new DBWhere("RoleNo", "T1"));
        Sql.AddDel("Syem_RoleFun", new DBWhere("RoleNo", "T1"));
        // With IsAll 0, the test expects the role's rights to come only from its Syem_RoleFun
        // rows, here just CardQuery.
        Sql.AddInsert("Syem_RoleInfo", new smap("RoleNo", "T1", "RoleName", "收银员", "IsAll", "0"));
        Sql.AddInsert("Syem_RoleFun", new smap("RoleNo", "T1", "FunKay", "CardQuery"));
        // The password is stored as SignManag.GetHash of the plain text, so SignIn with "pw"
        // matches it.
        Sql.AddInsert("Syem_UserInfo", new smap("UserNo", "cashier", "UserName", "收银员", "Password", SignManag.GetHash("pw"), "RoleNo", "T1", "State", "1"));
        Assert.True(DB.ExecyteSQL(Sql, true));

        ConnectManag Connect = new ConnectManag();
        string Err;
        Assert.True(new SignManag(Connect).SignIn("cashier", "pw", out Err), Err);
        FunHandle Fun = new FunHandle(Connect);
        Assert.True(Fun.IsFun("CardQuery"));
        Assert.False(Fun.IsFun("PurcOrder"));

        Connect = new ConnectManag();
        Assert.True(new SignManag(Connect).SignIn("admin", "admin", out Err), Err);
        // The admin account reaches PurcOrder, which the cashier role lacks.
        Assert.True(new FunHandle(Connect).IsFun("PurcOrder"));
    }

    [Fact]
    public void SyemOperaMissingKeyGivesDefault()
    {
        SyemOpera Syem = new SyemOpera(new ConnectManag());
        Assert.Equal("", Syem.GetConfig("NoSuchKey"));
        Assert.False(Syem.GetConfigBool("NoSuchKey"));
        Assert.Equal(0, Syem.GetConfigInt("NoSuchKey"));
        Assert.False(Syem.GetConfigCheck("NoSuchKey", "Any"));
        // The shop-level getter returns 0 for shop 1001 even though the global value is 31, so it
        // does not fall back to the global key.
        Assert.Equal(0, Syem.GetShopConfigInt("1001", "ShopQueryDayMax"));
        Assert.Equal(31, Syem.GetConfigInt("ShopQueryDayMax"));
        // Seed data makes CardIncomeCustom true for shop 1001.
        Assert.True(Syem.GetMultConfigBool("1001", "CardIncomeCustom"));
    }
}
