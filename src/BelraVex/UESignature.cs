/*
 * Checks a file's RSA signature against public key text from the Unity resource
 * "ServerList/public". The static VerifyFile reloads the key and builds a fresh UERSA on every
 * call. An instance instead reads the key once in its constructor, then reuses one RSA provider
 * and one SHA1 hasher for each VerifyInThread call. Release clears both.
 */
using System.IO;
using System.Security.Cryptography;

using UnityEngine;

namespace BelraVex
{
    public class UESignature
    {
        private RSACryptoServiceProvider mProvider;
        private SHA1CryptoServiceProvider mSHA1;
        private UERSA mRSA;
        private string mKeyText;

        public UESignature()
        {
            mProvider = new RSACryptoServiceProvider();
            mRSA = new UERSA();
            mSHA1 = new SHA1CryptoServiceProvider();

            // If the asset is missing, mKeyText stays null, so every later VerifyInThread call
            // returns false.
            TextAsset textAsset = Resources.Load("ServerList/public") as TextAsset;
            if (null != textAsset)
            {
                mKeyText = textAsset.text;
            }
        }
        /// <summary>
        /// 主线程使用,编辑器时用这个确认验证正常
        /// </summary>
        static public bool VerifyFile(string filepath)
        {
            TextAsset textAsset = Resources.Load("ServerList/public") as TextAsset;
            if (null == textAsset)
            {
                UELogMan.LogError("no public.txt in Resources/ServerList?", LoggerFile.LF_DEFAULT);
                return false;
            }
            UERSA rsa = new UERSA();
            return rsa.VerifyByText(filepath,textAsset.text);
        }
        /// <summary>
        /// 线程中使用
        /// </summary>
        public bool VerifyInThread(string filepath)
        {
            // A missing file logs the same key message as a missing key.
            if (string.IsNullOrEmpty(mKeyText) || false == File.Exists(filepath))
            {
                UELogMan.LogError("no public.txt in Resources/ServerList?", LoggerFile.LF_DEFAULT);
                return false;
            }
            return mRSA.VerifyByTextProvider(filepath, mKeyText, mProvider, mSHA1);
        }
        public void Release()
        {
            mProvider.Clear();
            mSHA1.Clear();
            // Calling VerifyInThread after Release would dereference the null mRSA.
            mRSA = null;
        }
    }
}
