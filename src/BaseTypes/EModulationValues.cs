namespace BaseTypes
{
public enum EModulationValues
{
  /// <summary>
  /// Numbers do not follow constellation size: m16QAM is 5 while m32QAM is 1. Values 20 and up hold
  /// the PSK, VSB and APSK kinds, with 25 to 28 unassigned.
  /// </summary>
  NotDefined = 0,
  /// <summary>DVB-S не применяется, применяется для ATSC/ITU annex B</summary>
  m16QAM = 5,
  /// <summary>DVB-C не применяется, применяется для ITU annex B(IS-6.875 MHz) модуляции 64QAM и QAM type B со скоростью 6.875 MHz</summary>
  m32QAM = 1,
  m64QAM = 2,
  /// <summary>DVB-S not used ITU annex B QAM type B со скоростью 6.875 MHz</summary>
  m128QAM = 3,
  /// <summary>DVB-S not used ITU annex B QAM type B со скоростью 6.875 MHz</summary>
  m256QAM = 4,

  /// <summary>For DVB_S Only, multiple output streams, NBCW</summary>
  mQPSK = 20,
  /// <summary>For ATSC DVB_S Only</summary>
  mBPSK = 21,
  /// <summary>For DVB_S Only DVB_S2 only exeption mode</summary>
  mOQPSK = 22,
  /// <summary>For ITU-T J.83 Annex C Terrestrial Digital Hierarchies  (Not used)</summary>
  m8VSB = 23,
  /// <summary>For ITU-T J.83 Annex C Terrestrial Digital Hierarchies  (Not used)</summary>
  m16VSB = 24,
  ///<summary>For DVB_S2. Amplitude and phase-shift keying class</summary>
  m16APSK = 29,
  /// <summary>
  /// One above m16APSK.
  /// </summary>
  m32APSK = 30,

  ///<summary>not used</summary>
  mNBC_QPSK = 31,
  ///<summary>not used</summary>
  mNBC_8PSK = 32,
}
}
