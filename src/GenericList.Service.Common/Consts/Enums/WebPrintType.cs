/*
 * Names the print types a request can ask for, and JsonConverter writes them by name rather than
 * by number.
 */
namespace GenericList.Service.Common.Consts.Enums
{
    /// <summary>
    /// Print types.
    /// </summary>
    public enum WebPrintType
    {
        LORX,
        GRAPH,
        TBL_VERT,
        TBL_HORI,
        LBPRN,
        FREEFORM,
        SVFX,
        TEMPLATE,
        PRODUCE,
        EXCELX,
        SVFUCX
    }
}
