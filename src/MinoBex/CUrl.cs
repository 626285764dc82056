using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace MinoBex
{
    /// Interface sur le pointeur d'adresse pointant un flux.
    /// Ne jamais avoir un pointeur public sur un TUrl dans une classe CSharp
    /// En effet un TUrl n'a pas de taille fixe et il ne faut jamais declarer
    /// en dur un TUrl dans une classe CSharp
    /// Le pointeur peut etre NULL - Les methodes en Csharp devront toujours le considerer comme NULL
   
    public partial class CUrl : IDisposable
    { 
        /// <summary>
        /// Raw native buffer owned by this instance; null means no address, and every method must
        /// accept null.
        /// </summary>
        unsafe private byte* m_pBinUrl;
        private int m_UrlLen;

        /// <summary>
        /// A null buffer is passed as null with length 0, so the record receives an empty address.
        /// </summary>
        unsafe internal void ToChannel( TChannel* b)
        {
            if (m_pBinUrl == null)
                Module1.gs( b, null, 0);
            else
                Module1.gs( b, m_pBinUrl, m_UrlLen);
        }

        public CUrl(string url)
        {
            Set(url);
        }

        unsafe public CUrl()
        {
            m_pBinUrl = null;
            m_UrlLen = 0;
        }

        /// <summary>
        /// Resets both fields after the delete so a second call, or a later Dispose, does not
        /// delete the buffer twice.
        /// </summary>
        unsafe private void FreeUrl()
        {
            if (m_pBinUrl != null)
                Module1.delete(m_pBinUrl);

            m_pBinUrl = null;
            m_UrlLen = 0;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        unsafe public bool IsCrypted()
        {
            if (m_pBinUrl == null || m_UrlLen == 0)
                return false;
            // A leading '?' byte marks the address as encrypted; an empty or null buffer counts as
            // not encrypted.
            return (m_pBinUrl[0] == '?');
        }

        unsafe public String GetIfNotCrypt()
        {
            // Encrypted, null and empty addresses all return "", so callers cannot tell them
            // apart.
            if (m_pBinUrl == null || m_UrlLen == 0 || m_pBinUrl[0] == '?')
                return "";

            // new String(sbyte*) reads up to the first zero byte, so the buffer must be
            // zero-terminated within its length.
            return new String((sbyte*)m_pBinUrl);
        }

        /// Interface de comparaison de deux flux
        /// Permet d'eviter les acces directs sur les variables C#
        
        [return: MarshalAs(UnmanagedType.U1)]
        unsafe public bool IsSame(CUrl url)
        {
            // verifie que les deux chaines soient de longueur identique
            if ((url.m_pBinUrl == null && m_pBinUrl != null) || (url.m_pBinUrl != null && m_pBinUrl == null))
                return false; // n'ont pas le meme statut new or void*
            // Equal lengths are checked first so the byte loop never reads past either buffer.
            if (url.m_UrlLen != m_UrlLen)
                return false; // n'ont pas la meme longueur
            if (m_pBinUrl == null) // sont nulls donc identique
                return true;
            for (int i = 0; i < m_UrlLen; i++)
                if (m_pBinUrl[i] != url.m_pBinUrl[i])
                    return false;
            return true;
        }

        public int SizeOfRecordForDebug()
        {
            return m_UrlLen;
        }

        unsafe public void CopyFrom(CUrl url)
        {
            // The length is copied before the old buffer is freed, and the new buffer is sized
            // from it.
            m_UrlLen = url.m_UrlLen;

            if (m_pBinUrl != null)
                Module1.delete(m_pBinUrl);

            m_pBinUrl = null;
            if (url.m_pBinUrl == null)
                return;
            m_pBinUrl = (byte*)Module1.@new((ulong)m_UrlLen);
            Module1.memcpy(m_pBinUrl, url.m_pBinUrl, (ulong)m_UrlLen);
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
                FreeUrl();
        }

        // Dispose() calls Dispose(true)

        public void Dispose()
        {
            // Frees the native buffer, then skips finalization.
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

    }

}
