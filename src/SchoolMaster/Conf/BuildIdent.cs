/*
 * Ids fall in three ranges: 201–205, then 241–242 (Service, Associa), then 301–302 (Museum,
 * Statue).
 */
namespace SchoolMaster.Conf
{
    /// <summary>
    /// 建筑编号
    /// </summary>
    public enum BuildIdent
    {
        Canteen = 201,

        Dormtry = 202,

        Library = 203,

        Stadium = 204,

        Govern = 205,

        Service = 241,

        Associa = 242,

        Museum = 301,

        Statue = 302
    }
}
