/*
 * Captures the main camera or a given camera into textures, can composite a logo and QR code onto
 * a 1920x1080 copy, and writes PNGs into a platform-specific Screenshots folder. Each capture
 * renders the camera into a temporary RenderTexture and reads it back with ReadPixels while that
 * texture is active. It then restores the camera target and the active texture. The shared rect
 * field carries the capture size from CaptureScreenshot into CutImage. The logo-and-QR methods
 * keep the composed image and its file name in fields, so SaveTextureWithLogoAndQRCode saves
 * whatever the latest of those calls produced.
 */
using UnityEngine;
using System.IO;
using System;
using LuaInterface;
using UnityEngine.UI;

namespace LuaFramework
{
	/// <summary>
	/// 截屏管理器
	/// </summary>
	public class ScreenShotManager : Manager
    {
        private RenderTexture _renderTexture;

        /// <summary>
        /// Only its size is changed; both full-screen capture paths set it to the screen size
        /// before reading pixels through it.
        /// </summary>
        private Rect rect = new Rect(0, 0, 100, 100);

        /// <summary>
        /// Replaced and destroyed by each logo-and-QR call and null until the first one, which
        /// SaveTextureWithLogoAndQRCode needs to have run.
        /// </summary>
        private Texture2D textureWithLogoAndQRCode;
        private string textureWithLogoAndQRCodeName;

        /// <summary>
        /// 截屏
        /// </summary>
        public string CaptureScreenshot(string name = "", RawImage preview = null)
        {
            // With no name given the file becomes "Screenshot_" plus a 14-digit timestamp plus
            // ".png"; the returned value is the full path from SavePhoto.
            if (string.IsNullOrEmpty(name))
            {
                name = string.Format("Screenshot_{0}.png", GetCurTime());
            }

            rect.width = Screen.width;
            rect.height = Screen.height;
            return CutImage(name, preview);
        }
        /// <summary>
        /// 截屏
        /// </summary>
        public string CaptureScreenshotWithLogoAndQRCode(Texture2D logo, Texture2D QRcode, RawImage preview)
        {
            // Nothing is written to disk here and an empty string is returned; the result is shown
            // through preview and saved later by SaveTextureWithLogoAndQRCode.
            rect.width = Screen.width;
            rect.height = Screen.height;
            _renderTexture = new RenderTexture((int)rect.width, (int)rect.height, 24, RenderTextureFormat.ARGB32, RenderTextureReadWrite.Linear);
            _renderTexture.useMipMap = false;
            Camera.main.targetTexture = _renderTexture;
            Camera.main.Render();
            // ReadPixels reads from the active RenderTexture, so it must be set before the read
            // and cleared afterwards.
            RenderTexture.active = _renderTexture;

            Texture2D tex = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
            tex.ReadPixels(rect, 0, 0);
            tex.Apply();

            // Resetting targetTexture makes the main camera draw to the screen again before the
            // render texture is destroyed.
            Camera.main.targetTexture = null;
            RenderTexture.active = null;
            Destroy(_renderTexture);
            // Always 1920x1080 whatever the screen size. Logo goes upper left, QR code lower
            // right, each with a (10, 10) offset. The capture, the scaled copy, the overlay between
            // and the previous composed image are destroyed once the new one is made.
            Texture2D capture = tex;
            tex = ScaleTexture(tex, 1920, 1080);
            Destroy(capture);
            Texture2D tempTexture = TextureCombine.TextureOverlay(tex, logo, TextureCombine.WaterMarkCorner.uperLeft, new Vector2(10, 10));
            if (textureWithLogoAndQRCode != null)
            {
                Destroy(textureWithLogoAndQRCode);
            }
            textureWithLogoAndQRCode = TextureCombine.TextureOverlay(tempTexture, QRcode, TextureCombine.WaterMarkCorner.lowerRight, new Vector2(10, 10));
            Destroy(tex);
            Destroy(tempTexture);
            textureWithLogoAndQRCodeName = string.Format("ScreenshotImage_{0}.png", GetCurTime());
            if (preview)
            {
                preview.texture = textureWithLogoAndQRCode;
            }
            return string.Empty;
        }
        public Texture2D ScaleTexture(Texture2D source, float targetWidth, float targetHeight)
        {
            float aspectRatio = targetWidth / targetHeight;//目标宽高比
            float sourceAspectRatio = source.width / source.height;//原图宽高比

            float newWidth = targetWidth;
            float newHeight = targetHeight;
            if (sourceAspectRatio <= aspectRatio)
            {
                newHeight = targetWidth / source.width * source.height;
            }
            else
            {
                newWidth = targetHeight / source.height * source.width;
            }

            // The output is exactly targetWidth by targetHeight, and each pixel samples the source
            // bilinearly at its normalized position, so the source is stretched to fill. For a
            // 1280x720 source, output pixel (960, 540) samples (0.5, 0.5), the source centre.
            Texture2D result = new Texture2D((int)targetWidth, (int)targetHeight, source.format, false);
            for (int row = 0; row < result.height; row++)
            {
                for (int col = 0; col < result.width; col++)
                {
                    Color newColor = source.GetPixelBilinear((float)col / result.width, (float)row / result.height);
                    result.SetPixel(col, row, newColor);
                }
            }
            // Apply uploads the SetPixel changes; the caller gets a new texture and must destroy
            // it.
            result.Apply();
            return result;
        }
        /// <summary>
        /// Same compositing as the capture variant but from a caller's texture; it also returns an
        /// empty string and leaves saving to SaveTextureWithLogoAndQRCode.
        /// </summary>
        public string CaptureTextureWithLogoAndQRCode(Texture2D logo, Texture2D QRcode, RawImage preview, Texture2D tex)
        {
            tex = ScaleTexture(tex, 1920, 1080);

            Texture2D tempTexture = TextureCombine.TextureOverlay(tex, logo, TextureCombine.WaterMarkCorner.uperLeft, new Vector2(10, 10));
            if (textureWithLogoAndQRCode != null)
            {
                Destroy(textureWithLogoAndQRCode);
            }
            textureWithLogoAndQRCode = TextureCombine.TextureOverlay(tempTexture, QRcode, TextureCombine.WaterMarkCorner.lowerRight, new Vector2(10, 10));
            // The supplied texture stays; the scaled copy and the overlay between are destroyed.
            Destroy(tex);
            Destroy(tempTexture);
            textureWithLogoAndQRCodeName = string.Format("ScreenshotImage_{0}.png", GetCurTime());
            if (preview)
            {
                preview.texture = textureWithLogoAndQRCode;
            }
            return string.Empty;
        }

		public string SaveTexture(Texture2D tex, LuaFunction saveCallBack)
		{
			// The name is timestamped to the second, so two saves within one second write the same
			// file; saveCallBack receives the same full path that is returned.
			string fileName = string.Format("PetDogImage_{0}.png", GetCurTime());
			string path = SavePhoto(tex.EncodeToPNG(), fileName);
			if (saveCallBack != null) saveCallBack.Call(path);
			return path;
		}

		public string SaveTextureWithLogoAndQRCode()
		{
            // Uses the name stored by the latest composition, so saving one composition twice
            // writes the same file.
            return SavePhoto(textureWithLogoAndQRCode.EncodeToPNG(), textureWithLogoAndQRCodeName);
		}

        /// <summary>
        /// 截取部分图片
        /// </summary>
        private string CutImage(string name, RawImage preview)
        {
            // Sized from the shared rect, which CaptureScreenshot has just set to the screen size.
            _renderTexture = new RenderTexture((int)rect.width, (int)rect.height, 24, RenderTextureFormat.ARGB32, RenderTextureReadWrite.Linear);
            _renderTexture.useMipMap = false;

            Camera.main.targetTexture = _renderTexture;
            Camera.main.Render();
            RenderTexture.active = _renderTexture;

            Texture2D tex = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
            tex.ReadPixels(rect, 0, 0);
            tex.Apply();
            // With a preview given, tex stays on display there and is therefore not destroyed
            // below.
            if (preview)
            {
                preview.texture = tex;
            }

            Camera.main.targetTexture = null;
            RenderTexture.active = null;
            Destroy(_renderTexture);
            var path = SavePhoto(tex.EncodeToPNG(), name);
            if (!preview)
            {
                // Saved and shown nowhere, so the capture is not kept.
                Destroy(tex);
            }
            return path;
        }

        /// <summary>
        /// 保存图片
        /// </summary>
        private string SavePhoto(byte[] bytes, string fileName)
        {
            string path = GetPhotoPath();
            // On iOS the folder and its contents are deleted before each save, so only the newest
            // file remains in it.
            if(Application.platform == RuntimePlatform.IPhonePlayer)
            {
                if (System.IO.Directory.Exists(path))
                {
                    System.IO.Directory.Delete(path, true);
                }
            }
            

            if (!System.IO.Directory.Exists(path))
            {
                System.IO.Directory.CreateDirectory(path);
            }
            // An existing file with this name is overwritten.
            var resultPath = string.Format("{0}/{1}", path, fileName);
            File.WriteAllBytes(resultPath, bytes);
            return resultPath;
        }


        /// <summary>
        /// 扫描文件
        /// </summary>
        private void ScanFile(string filePath)
        {
            // Asks Android's MediaScannerConnection to scan the folder of filePath through the
            // current Unity activity; it relies on the Android Java bridge, so it works only in an
            // Android player.
            string folder = Path.GetDirectoryName(filePath);
            string[] mediaPath = { folder };

            //加载Unity类AndroidJavaClass
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                //加载Unity类AndroidJavaClass中的静态变量
                AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
                //加载安卓类
                using (AndroidJavaObject Conn = new AndroidJavaObject("android.media.MediaScannerConnection", jo, null))
                {
                    Conn.CallStatic("scanFile", jo, mediaPath, null, null);  //扫描给定文件夹下的所有文件  
                }
            }
        }

        /// <summary>
        /// 截取部分摄像机画面
        /// </summary>
        public Texture2D CaptureCamera(Camera camera, Rect rect)
        {
            // 创建一个RenderTexture对象  
            RenderTexture rt = new RenderTexture(Screen.width, Screen.height, 24, RenderTextureFormat.ARGB32, RenderTextureReadWrite.Linear);
            rt.useMipMap = false;
            // 临时设置相关相机的targetTexture为rt, 并手动渲染相关相机  
            camera.targetTexture = rt;
            camera.Render();

            // 激活这个rt, 并从中中读取像素。  
            RenderTexture.active = rt;
            // The result has the rect's size while the render target has the screen's, so rect
            // picks a region of the rendered frame; the caller must destroy the returned texture.
            Texture2D screenShot = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);
            screenShot.ReadPixels(rect, 0, 0);
            screenShot.Apply();

            // 重置相关参数，以使用camera继续在屏幕上显示  
            camera.targetTexture = null;
            RenderTexture.active = null;
            Destroy(rt);

            return screenShot;
        }

        /// <summary>
        /// 获取当前时间
        /// </summary>
        private string GetCurTime()
        {
            // Local time as 14 digits from year down to second, which sorts in time order as text.
            return System.DateTime.Now.ToString("yyyyMMddHHmmss");
        }

        /// <summary>
        /// 获取图片保存的路径
        /// </summary>
        /// <returns></returns>
        private string GetPhotoPath()
        {
            // Desktop and editor builds use a folder one level above Application.dataPath, Android
            // uses /sdcard/DCIM/Screenshots, and iOS uses persistentDataPath; any other mobile
            // platform keeps the relative "Screenshots".
            string path = "Screenshots";
            if (!Application.isMobilePlatform)
            {
                path = Application.dataPath + "/../" + path;
            }
            else
            {
                if (Application.platform == RuntimePlatform.Android)
                {
                    path = "/sdcard/DCIM/" + path;
                }
                else if (Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    path = Application.persistentDataPath + "/" + path;
                }
            }
            return path;
        }
    }
}
