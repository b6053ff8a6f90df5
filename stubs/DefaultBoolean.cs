// DevExpress 替身：DefaultBoolean
namespace DevExpress.Utils { public enum DefaultBoolean { Default, True, False } }
