// 只被 using 而未用其类型的命名空间（010、008 FormMain）
namespace ModuViewGive { }
namespace ModuPayBank { }
namespace ModuPayOut { }
namespace DalsaRio.Markup { }
namespace ModuHandleSeat { }
