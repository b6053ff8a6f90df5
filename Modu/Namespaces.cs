// 010 只 using 而未用其类型的命名空间
namespace ModuViewGive { }
namespace ModuPayBank { }
namespace ModuPayOut { }
namespace DalsaRio.Markup { }
