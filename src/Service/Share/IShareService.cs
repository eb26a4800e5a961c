/*
 * Shares a text message, a Texture2D image or a link string.
 */
using UnityEngine;

namespace Assets.Scripts.Service.Share
{
    public interface IShareService
    {
        void Message ( string message );
        void Image ( Texture2D image );
        void Link ( string link);
    }
}
