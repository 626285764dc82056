/*
 * Names the three guide events a channel can be asked for around a given moment.
 */
namespace EPG.Data
{
    public enum EEventOrder { Current, Next, NextAfterNext }
}
