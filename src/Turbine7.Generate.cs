using System;
using System.Web;
using System.Runtime.InteropServices;

namespace Turbine {
	public partial class Turbine7 {
		/// <summary>
		/// Makes the component and its engine instance, ready for use.
		/// </summary>
		public Turbine7() {
			PreInit();
			OnInit(EventArgs.Empty);
		}
		
		protected unsafe bool Init() {
			if (m_alreadyInitialized) {
				return true;
			}
			m_alreadyInitialized = true;
			// Under ASP.NET this is the site's root.
			m_baseDirectory = AppDomain.CurrentDomain.BaseDirectory;
			HttpContext context = HttpContext.Current;
			if (context != null) {
				m_isHTTP10 = context.Request.ServerVariables["SERVER_PROTOCOL"] == "HTTP/1.0";
				string userAgent = context.Request.UserAgent;
				if (userAgent != null) {
					m_isIE = userAgent.IndexOf("MSIE") >= 0;
					// IE sends this user agent when it only probes for the Content-Type.
					m_isIESkipRequest = userAgent == "contype";
				}
			}
			IntPtr mBaseDirectory = Marshal.StringToHGlobalAuto(m_baseDirectory);
			m_turbine = TurbineNative.New((ushort*)mBaseDirectory.ToPointer());
			Marshal.FreeHGlobal(mBaseDirectory);
			if (m_turbine == null) {
				return false;
			}
			// PreInit's values go to the engine through the properties, so each getter reads its
			// default back.
			Width = m_width;
			Height = m_height;
			FrameRate = m_frameRate;
			Compress = m_compress;
			Protect = m_protect;
			Debug = m_debug;
			FlashVersion = m_flashVersion;
			PDFVersion = m_pdfVersion;
			PDFPermissions = m_pdfPermissions;
			PDFUserPassword = m_pdfUserPassword;
			PDFOwnerPassword = m_pdfOwnerPassword;
			Log = m_log;
			LogTo = m_logTo;
			return true;
		}
		
		private unsafe int getVarInt(string name) {
			IntPtr mName = Marshal.StringToHGlobalAuto(name);
			int value = TurbineNative.GetVarFlag(m_turbine, (ushort*)mName.ToPointer(), 0);
			Marshal.FreeHGlobal(mName);
			return value;
		}
		
		private unsafe bool hasLicense() {
			IntPtr mKey = Marshal.StringToHGlobalAuto(key);
			// Generation goes ahead only when CheckLicense returns exactly 1. Any other result
			// makes the generating methods return false or null without throwing.
			bool noLicense = TurbineNative.CheckLicense(m_turbine, (ushort*)mKey.ToPointer(), 14) != 1;
			Marshal.FreeHGlobal(mKey);
			return !noLicense;
		}
		
		private unsafe int getFamilyType(string mediaType) {
			IntPtr mMediaType = Marshal.StringToHGlobalAuto(mediaType);
			int familyType = TurbineNative.GetFamilyType(m_turbine, (ushort*)mMediaType.ToPointer());
			Marshal.FreeHGlobal(mMediaType);
			return familyType;
		}
		
		private unsafe void * render(int familyType, int * outSize) {
			// The engine keeps the memory until its next call.
			void * pMemory = TurbineNative.Generate(m_turbine, familyType, outSize);
			if (pMemory == null) {
				if (m_turbine->errCode == 20) {
					throw new Exception("Out of memory generating media");
				}
				throw new Exception("Error generating media");
			}
			return pMemory;
		}
		
		/// <summary>
		/// Generates the media from a previously loaded template and serves it to the browser.
		/// </summary>
		public unsafe bool Generate(string mediaType) {
			if (m_turbine == null || !hasLicense()) {
				return false;
			}
			// IE's content-type probe was already answered by IEOptimize.
			if (m_isIESkipped) {
				return true;
			}
			int familyType = m_isIEForceFamilyType;
			if (familyType == 6) {
				familyType = getFamilyType(mediaType);
			}
			int outSize;
			void * pMemory = render(familyType, &outSize);
			return FlushMovie(familyType, pMemory, outSize, null);
		}
		
		/// <summary>
		/// Generates the media into memory.
		/// </summary>
		public unsafe Array GenerateToMemory(string mediaType) {
			if (m_turbine == null || !hasLicense()) {
				return null;
			}
			int outSize;
			void * pMemory = render(getFamilyType(mediaType), &outSize);
			byte[] byBuffer = new byte[outSize];
			Marshal.Copy(new IntPtr(pMemory), byBuffer, 0, outSize);
			return byBuffer;
		}
		
		/// <summary>
		/// Generates the media, sending IE the HTML page first.
		/// </summary>
		public bool GenerateHTMLFirst(string mediaType) {
			if (m_isIE) {
				m_isIEForceFamilyType = 4;
			}
			return Generate(mediaType);
		}
		
		/// <summary>
		/// Caches the media under the current request's path and serves it.
		/// </summary>
		public bool Cache(string expires, string mediaType) {
			HttpContext context = HttpContext.Current;
			if (context == null) {
				return false;
			}
			CacheMedia(context.Request.Path, expires, mediaType);
			return Generate(mediaType);
		}
		
		/// <summary>
		/// Serves the media cached under reference, while it has not expired.
		/// </summary>
		public unsafe bool ServeCached(string reference, string mediaType) {
			if (m_turbine == null) {
				return false;
			}
			int familyType = getFamilyType(mediaType);
			IntPtr mReference = Marshal.StringToHGlobalAuto(reference);
			int outSize;
			ushort * wExpires;
			void * pMemory = TurbineNative.GetCachedMedia(m_turbine, (ushort*)mReference.ToPointer(), familyType, &outSize, &wExpires);
			Marshal.FreeHGlobal(mReference);
			if (pMemory == null) {
				return false;
			}
			return FlushMovie(familyType, pMemory, outSize, new string((char *)wExpires));
		}
		
		/// <summary>
		/// Answers IE's content-type probe with the media's Content-Type and no body, so the
		/// media is generated only for the request that follows.
		/// </summary>
		public unsafe bool IEOptimize(string mediaType) {
			if (m_turbine == null || !m_isIESkipRequest) {
				return false;
			}
			// Marshal.Copy refuses a null pointer even for 0 bytes.
			byte empty;
			m_isIESkipped = FlushMovie(getFamilyType(mediaType), &empty, 0, null);
			return m_isIESkipped;
		}
	}
}
