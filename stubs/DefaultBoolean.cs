namespace DevExpress.Utils { public enum DefaultBoolean { Default, True, False } }
