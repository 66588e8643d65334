// 命名空间: named by using lines of the scripts; no type lives in them.
namespace SchoolMaster.Adv { }
namespace SchoolMaster.Death { }
namespace SchoolMaster.Faculty { }
namespace SchoolMaster.Logic { }
namespace SchoolMaster.Net { }
namespace SchoolMaster.Res { }
