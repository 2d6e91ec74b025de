/*
 * Response listing certificates: each nested CertInfo ties an IdKonverzeCertifikat to a
 * KomercniTP/KomercniCN pair and a KvalifikovanyTP/KvalifikovanyCN pair. The constructor creates
 * an empty Certifikaty list, so a new response can be filled with Add without a null check.
 */
using System.Collections.Generic;

namespace WebSpis.Api
{
  public class KonverzeSeznamCertResp
  {
    public class CertInfo
    {
      public int IdKonverzeCertifikat
      {
        get;
        set;
      }

      public string KomercniTP
      {
        get;
        set;
      }

      public string KomercniCN
      {
        get;
        set;
      }

      public string KvalifikovanyTP
      {
        get;
        set;
      }

      public string KvalifikovanyCN
      {
        get;
        set;
      }
    }

    public List<CertInfo> Certifikaty
    {
      get;
      set;
    }

    public KonverzeSeznamCertResp()
      : base()
    {
      Certifikaty = new List<CertInfo>();
    }
  }    

}
