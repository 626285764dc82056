/*
 * Recording format codes; 1 is skipped, so no member has it.
 */
namespace BaseEngine
{
public enum ERecordFormat
{
  RT_MPEG = 0,
  RT_MPA = 2,
  RT_TS  = 3,
  RT_WMV  = 4,
  RT_WMA  = 5,
  RT_MKV  = 6,
  RT_FLV  = 7,
  RT_MP4  = 8,

}
}
