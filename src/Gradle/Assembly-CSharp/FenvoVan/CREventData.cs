using System;
namespace FenvoVan
{
    public enum CREventType
    {
        Add,
        Delete,
        Modify,
        Moving
    }
    public enum CRThingType
    {
	    Invalid = 0,
	    Stage,	// 舞台
	    Welcome,	// 迎宾区
	    Sign,	// 签到区
	    Food,	// 菜肴区
	    MainTable,	// 主桌
	    GuestTable,	// 客桌
	    DoorOpening,//门
	    SingleDoor,	// 单开门
	    DoubleDoor,	// 双开门
	    MultipDoor,//拼花门
	    TrussLight,	// 桁架,String 灯
	    Pillar,		// 立柱
    }
}
