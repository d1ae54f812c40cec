using System;
using System.Web;
using System.Text;
using System.Drawing;
using System.Data;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Turbine;

namespace Turbine {
	public partial class Turbine7 : System.ComponentModel.Component {
		private unsafe TurbineClass* m_turbine;
		private bool				m_alreadyInitialized;
		private bool				m_isHTTP10;
		private bool				m_isIE;
		private bool				m_isIESkipRequest;
		private bool				m_isIESkipped;
		private int					m_isIEForceFamilyType;
		private string				m_baseDirectory;
		private string				m_template;
		private int					m_width;
		private int					m_height;
		private Color				m_color;
		private int					m_frameRate;
		private int					m_compress;
		private bool				m_protect;
		private bool				m_debug;
		private string				m_flashVersion;
		private string				m_pdfVersion;
		private string				m_log;
		private string				m_logTo;
		private int					key1;
		private int					key2;
		private string				key;
		private string				m_pdfPermissions;
		private string				m_pdfUserPassword;
		private string				m_pdfOwnerPassword;
		public VersionClass			Version;
		public VarHash				Var;
		public VarHash				Variable;

		/// <summary>
		/// The native object is destroyed and then freed, in that order, and the pointer is cleared
		/// so a second Dispose does nothing.
		/// </summary>
		protected override unsafe void Dispose(bool disposing) {
			TurbineClass * mT;
			mT = m_turbine;
			if (mT != null) {
				TurbineNative.Destroy(mT);
				TurbineNative.Delete(mT);
				m_turbine = null;
			}
		}
		
		private unsafe bool FlushMovie(int familyType, void * pMemory, int outSize, string expires) {
			HttpContext context = HttpContext.Current;
			string mime;
			if (context != null && context.Response != null) {
				// Buffering is switched off so the bytes are written straight to the client.
				// Content-Type and the headers below must still be set before BinaryWrite runs.
				context.Response.BufferOutput = false;
				// The family type picks the MIME type. 0 is Flash, 1 is PDF, 4 is HTML, and
				// anything else is sent as plain text.
				switch (familyType) {
					case 0:
						mime = "application/x-shockwave-flash";
						break;
					case 1:
						mime = "application/pdf";
						break;
					case 4:
						mime = "text/html";
						break;
					default:
						mime = "text/plain";
						break;
				}
				context.Response.ContentType = mime;
				if (expires != null) {
					context.Response.AddHeader("Expires", expires);
				}
				// A Content-length header is added only for HTTP/1.0 clients. PreInit starts with
				// m_isHTTP10 set to true.
				if (m_isHTTP10) {
					context.Response.AddHeader("Content-length", outSize.ToString());
				}
				// The native output buffer is copied into managed memory first, because
				// BinaryWrite takes a byte array. outSize bytes are read from pMemory, so outSize
				// must not exceed the native buffer size.
				byte[] byBuffer = new byte[outSize];
				try {
					IntPtr mMemory = new IntPtr(pMemory);
					Marshal.Copy(mMemory, byBuffer, 0, outSize);
				} catch (Exception err) {
					throw err;
				}
				// An empty body writes nothing: Mono's BinaryWrite refuses an empty array.
				if (outSize > 0) {
					context.Response.BinaryWrite(byBuffer);
				}
				return true;
			}
			// Returns false when no HTTP context is present, for example outside a request, and
			// nothing is written.
			return false;
		}
		
		private unsafe bool getVarBool(string name) {
			// Every native string is copied into unmanaged memory and freed right after the call.
			// The native side must not keep these pointers.
			IntPtr mName = Marshal.StringToHGlobalAuto(name);
			int flag = TurbineNative.GetVarFlag(m_turbine, (ushort*)mName.ToPointer(), 0);
			Marshal.FreeHGlobal(mName);
			// Any non-zero flag from the native side counts as true.
			if (flag == 0) {
				return false;
			}
			return true;
		}
		
		/// <summary>
		/// Used to set named parameters: Flash variable or Media attribute. Canonical form.
		/// </summary>
		public unsafe void set_Var(string name, string value) {
			string description = null;
			if (m_turbine != null) {
				IntPtr mName = Marshal.StringToHGlobalAuto(name);
				IntPtr mValue = Marshal.StringToHGlobalAuto(value);
				int ok = TurbineNative.SetVar(m_turbine, (ushort*)mName.ToPointer(), (ushort*)mValue.ToPointer());
				Marshal.FreeHGlobal(mName);
				Marshal.FreeHGlobal(mValue);
				if (ok == 0) {
					// Only codes 1 and 20 have text. Any other code throws an Exception whose
					// description is null.
					switch (m_turbine->errCode) {
						case 1:
							description = "Variable name is too big";
							break;
						case 20:
							description = "Could not set variable";
							break;
					}
					throw new Exception(description);
				}
			}
		}
		private void set_Var(string name, bool value) {
			if (value) {
				// Booleans are sent to the native side as the strings "1" and "0".
				set_Var(name, 1);
			} else {
				set_Var(name, 0);
			}
		}
		private void set_Var(string name, double value) {
			set_Var(name, value.ToString());
		}
		private void set_Var(string name, int value) {
			set_Var(name, value.ToString());
		}
		private void set_Variable(string name, bool value) {
			set_Var(name, value);
		}
		private void set_Variable(string name, double value) {
			set_Var(name, value);
		}
		private void set_Variable(string name, int value) {
			set_Var(name, value);
		}
		private void set_Variable(string name, string value) {
			set_Var(name, value);
		}
		
		protected void OnInit(EventArgs e) {
			// Init failing is always reported as out of memory.
			if (!Init()) {
				throw new Exception("Out of memory");
			}
		}
		
		protected unsafe void PreInit() {
			Version = new VersionClass();
			m_alreadyInitialized = false;
			m_isHTTP10 = true;
			m_isIE = false;
			m_isIESkipRequest = false;
			m_isIESkipped = false;
			m_turbine = null;
			// 6 is the starting value for the forced family type.
			m_isIEForceFamilyType = 6;
			// Localize for US "en-us"
			System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-us");
			// Var and Variable are separate hash objects, but both point back at this component,
			// so either one writes to the same native variables.
			Var = new VarHash();
			Var.target = this;
			Variable = new VarHash();
			Variable.target = this;
			m_template = "";
			m_width = 550;
			m_height = 400;
			// The default background is white, as the Color summary states.
			m_color = ColorTranslator.FromHtml("White");
			m_frameRate = 12;
			m_compress = 1;
			m_protect = true;
			m_debug = false;
			m_log = "errors, warnings";
			m_flashVersion = "6";
			m_pdfVersion = "2";
			m_logTo = "media";
			key1 = 0;
			key2 = 0;
			key = "";
			m_pdfPermissions = "";
			m_pdfUserPassword = "";
			m_pdfOwnerPassword = "";
		}
		
		
		/// <summary>
		/// Where are the media and template files
		/// </summary>
		[System.ComponentModel.Description("BaseDirectory Location"), Browsable(false)]
		public string BaseDirectory {
			get { return m_baseDirectory; }
		}
		
		/// <summary>
		/// Fonts used in Media. Comma-separated list of fonts
		/// </summary>
		[System.ComponentModel.Description("Fonts used")]
		public unsafe string FontList {
			get {
				// The native function must return a null-terminated UTF-16 string. The same rule
				// applies to GetInfo and GetVar.
				return new string((char *)TurbineNative.GetFontList(m_turbine));
			}
		}
		
		/// <summary>
		/// Load a media or template file (.SWF, .XML or .MML file)
		/// </summary>
		public bool Load(string location) {
			return Load(location, null);
		}
		
		/// <summary>
		/// Load a media or template file. instanceName is are used when there are multiple templates involved.
		/// </summary>
		public unsafe bool Load(string location, string instanceName) {
			// With no native instance, methods in this class return false, 0 or null instead of
			// throwing.
			if (m_turbine == null) {
				return false;
			}
			IntPtr mLocation = Marshal.StringToHGlobalAuto(location);
			IntPtr mInstanceName;
			int done;
			if (instanceName != null) {
				mInstanceName = Marshal.StringToHGlobalAuto(instanceName);
				done = TurbineNative.Load(m_turbine, (ushort*)mLocation.ToPointer(), (ushort*)mInstanceName.ToPointer());
				Marshal.FreeHGlobal(mInstanceName);
			} else {
				done = TurbineNative.Load(m_turbine, (ushort*)mLocation.ToPointer(), null);
			}
			Marshal.FreeHGlobal(mLocation);
			if (done == 0) {
				string description;
				// Error code 2 means the file was reached but could not be loaded. Every other
				// code is reported as an access failure.
				if (m_turbine->errCode != 2) {
					description = "Could not access media or template";
				} else {
					description = "Could not load media or template";
				}
				throw new Exception(description);
			}
			return true;
		}
		
		
		/// <summary>
		/// The Flash or MML template
		/// </summary>
		[System.ComponentModel.Description("The Flash or MML template"), Browsable(false), DefaultValue("")]
		[System.ComponentModel.Category("Media")]
		public string Template {
			get { return m_template; }
			set {
				m_template = value;
				// Setting Template loads the file at once, so a bad path throws from the setter
				// after m_template has already been changed.
				Load(value);
			}
		}
		
		/// <summary>
		/// Include a media or template file (.SWF, .XML or .MML file)
		/// </summary>
		public unsafe bool Include(string location) {
			string description = null;
			if (m_turbine == null) {
				return false;
			}
			IntPtr mLocation = Marshal.StringToHGlobalAuto(location);
			int done = TurbineNative.Include(m_turbine, (ushort*)mLocation.ToPointer());
			Marshal.FreeHGlobal(mLocation);
			if (done == 0) {
				// Codes other than 1 and 2 leave the description null, and the exception is thrown
				// without a message.
				switch (m_turbine->errCode) {
					case 1:
						description = "Could not access media or template";
						break;
					case 2:
						description = "Could not load media or template";
						break;
				}
				throw new Exception(description);
			}
			return true;
		}
		
		/// <summary>
		/// Creates a media element from a string, based on a previously loaded template.
		/// </summary>
		public bool Create(string mmlTags) {
			return Create(mmlTags, null);
		}
		/// <summary>
		/// Creates a media element from a string, based on a previously loaded template.
		/// </summary>
		public unsafe bool Create(string mmlTags, string instanceName) {
			IntPtr mmlTagsInternal;
			int done;
			if (m_turbine == null) {
				return false;
			}
			mmlTagsInternal = Marshal.StringToHGlobalAuto(mmlTags);
			if (instanceName != null) {
				IntPtr mInstanceName = Marshal.StringToHGlobalAuto(instanceName);
				done = TurbineNative.Create(m_turbine, (ushort*)mmlTagsInternal.ToPointer(), (ushort*)mInstanceName.ToPointer());
				Marshal.FreeHGlobal(mInstanceName);
			} else {
				done = TurbineNative.Create(m_turbine, (ushort*)mmlTagsInternal.ToPointer(), null);
			}
			Marshal.FreeHGlobal(mmlTagsInternal);
			// Only an out-of-memory code throws. Any other failure is returned as false, so
			// callers must check the result.
			if (m_turbine->errCode == 20) {
				throw new Exception("Out of memory");
			}
			return done != 0;
		}
		
		/// <summary>
		/// Creates a media element based on a previously loaded template and its linked script.
		/// </summary>
		public unsafe bool Script(string script) {
			if (m_turbine == null) {
				return false;
			}
			IntPtr mScript = Marshal.StringToHGlobalAuto(script);
			int done = TurbineNative.Script(m_turbine, (ushort*)mScript.ToPointer());
			Marshal.FreeHGlobal(mScript);
			if (done == 0) {
				string description;
				// Every code other than 20 is reported as a compilation error.
				if (m_turbine->errCode != 20) {
					description = "Script Compilation Error";
				} else {
					description = "Out of memory compiling script";
				}
				throw new Exception(description);
			}
			return true;
		}
		
		/// <summary>
		/// Injects a PublicScript DataSet into a media element. A media element must be active.
		/// The dataSetName is the name the DataSet was publish in the PublicScript module or
		/// function. instanceName is the name of the media element as it appears in the publishing
		/// Component's id attribute.
		/// </summary>
		public bool InjectData(string dataSetName, string instanceName) {
			// The names are placed inside single-quoted attributes without escaping, so a name
			// containing a quote changes the generated tag.
			string script = "<InjectData dataset='" + dataSetName + "' instance='" + instanceName + "'/>";
			return Create(script, null);
		}
		/// <summary>
		/// Injects a PublicScript DataSet into a media element. A media element must be active.
		/// The dataSetName is the name the DataSet was publish in the PublicScript module or
		/// function. instanceName is the name of the media element as it appears in the publishing
		/// Component's id attribute. id is a CSS-style attribute name of the table, that, when
		/// placed as a value of an id on a Publish named DataSet on the template, will inject its
		/// value into the media being displayed.
		/// </summary>
		public bool InjectData(string dataSetName, string instanceName, string id) {
			string script = "<InjectData dataset='" + dataSetName + "' instance='" + instanceName + "' id='" + id + "'/>";
			return Create(script, null);
		}
		/// <summary>
		/// Get the value of a Flash variable or a Media instance attribute
		/// </summary>
		/// <returns>The Var. If the var is not set, returns an empty string.</returns>
		public unsafe string getVar(string name) {
			IntPtr mName;
			ushort * wValue;
			if (m_turbine == null) {
				return null;
			}
			mName = Marshal.StringToHGlobalAuto(name);
			wValue = TurbineNative.GetVar(m_turbine, (ushort*)mName.ToPointer());
			Marshal.FreeHGlobal(mName);
			// The native value is copied into a managed string, so later native changes do not
			// affect the returned value.
			return new string((char *)wValue);
		}
		
		/// <summary>
		/// Load a variables file. 
		/// </summary>
		public unsafe bool LoadVar(string location) {
			string description = null;
			if (m_turbine == null) {
				return false;
			}
			IntPtr mLocation = Marshal.StringToHGlobalAuto(location);
			int done = TurbineNative.LoadVarFile(m_turbine, (ushort*)mLocation.ToPointer());
			Marshal.FreeHGlobal(mLocation);
			if (done == 0) {
				switch (m_turbine->errCode) {
					case 1:
						description = "Could not access variables file";
						break;
					case 2:
						description = "Variables file has bad format";
						break;
				}
				throw new Exception(description);
			}
			return true;
		}
		
		/// <summary>
		/// Load a variables file. 
		/// </summary>
		public bool LoadVars(string location) {
			return LoadVar(location);
		}
		/// <summary>
		/// Load a variables file. 
		/// </summary>
		public bool LoadVariableFile(string location) {
			return LoadVar(location);
		}
		
		/// <summary>
		/// Prepares an empty DataSet for data injection. Call this method to create a new DataSet or
		/// to delete all rows of a pre-existing DataSet.
		/// </summary>
		public unsafe bool MakeDataSet(string dataSetName, string columns) {
			if (m_turbine == null) {
				return false;
			}
			IntPtr mDataSetName = Marshal.StringToHGlobalAuto(dataSetName);
			IntPtr mColumns = Marshal.StringToHGlobalAuto(columns);
			// Calling this on an existing name clears its rows, as the summary states. A failure
			// is always reported as a bad column list.
			int done = TurbineNative.MakeDataSet(m_turbine, (ushort*)mDataSetName.ToPointer(), (ushort*)mColumns.ToPointer());
			Marshal.FreeHGlobal(mDataSetName);
			Marshal.FreeHGlobal(mColumns);
			if (done == 0) {
				throw new Exception("Columns parameter must be comma-separated");
			}
			return true;
		}
		
		/// <summary>
		/// Adds a row to the DataSet. dataSetRow is a comma-separated list of values.
		/// </summary>
		public unsafe bool AddDataSetRow(string dataSetRow) {
			if (m_turbine == null) {
				return false;
			}
			IntPtr mRow = Marshal.StringToHGlobalAuto(dataSetRow);
			// No DataSet name is passed, so the row is added to the DataSet most recently prepared
			// by MakeDataSet.
			int done = TurbineNative.AddDataSetRow(m_turbine, (ushort*)mRow.ToPointer());
			Marshal.FreeHGlobal(mRow);
			if (done == 0) {
				throw new Exception("DataSetRow parameter must be a comma-separated list of values");
			}
			return true;
		}
		
		/// <summary>
		/// Sets a DataSet cell value.
		/// </summary>
		public unsafe bool AddDataSetValue(string dataSetName, string columnName, int rowNumber, string value) {
			if (m_turbine == null) {
				return false;
			}
			IntPtr mDataSetName = Marshal.StringToHGlobalAuto(dataSetName);
			IntPtr mColumnName = Marshal.StringToHGlobalAuto(columnName);
			IntPtr mValue = Marshal.StringToHGlobalAuto(value);
			// rowNumber is cast to uint, so a negative row number becomes a very large index.
			int done = TurbineNative.AddDataSetValue(m_turbine, (ushort*)mDataSetName.ToPointer(), (ushort*)mColumnName.ToPointer(), (uint)rowNumber, (ushort*)mValue.ToPointer());
			Marshal.FreeHGlobal(mDataSetName);
			Marshal.FreeHGlobal(mColumnName);
			Marshal.FreeHGlobal(mValue);
			if (done == 0) {
				throw new Exception("Error setting value");
			}
			return true;
		}
		
		/// <summary>
		/// Sets successive DataSet's cell values starting with startRow. Values is a
		/// comma-separated list of values.
		/// </summary>
		public unsafe bool AddDataSetColumn(string dataSetName, string columnName, int startRowNumber, string values) {
			if (m_turbine == null) {
				return false;
			}
			IntPtr mDataSetName = Marshal.StringToHGlobalAuto(dataSetName);
			IntPtr mColumnName = Marshal.StringToHGlobalAuto(columnName);
			IntPtr mValues = Marshal.StringToHGlobalAuto(values);
			// startRowNumber is cast to uint in the same way, so negative values wrap to large
			// numbers.
			int done = TurbineNative.AddDataSetColumn(m_turbine, (ushort*)mDataSetName.ToPointer(), (ushort*)mColumnName.ToPointer(), (uint)startRowNumber, (ushort*)mValues.ToPointer());
			Marshal.FreeHGlobal(mDataSetName);
			Marshal.FreeHGlobal(mColumnName);
			Marshal.FreeHGlobal(mValues);
			if (done == 0) {
				throw new Exception("Values parameter must be a comma-separated list of values");
			}
			return true;
		}
		
		/// <summary>
		/// Returns the number of value columns in a DataSet
		/// </summary>
		public unsafe int GetDataSetColumnCount(string dataSetName) {
			IntPtr mDataSetName;
			if (m_turbine == null) {
				return 0;
			}
			int count;
			mDataSetName = Marshal.StringToHGlobalAuto(dataSetName);
			count = TurbineNative.GetDataSetColumnCount(m_turbine, (ushort*)mDataSetName.ToPointer());
			Marshal.FreeHGlobal(mDataSetName);
			// A negative count from the native side means the DataSet name was not found.
			if (count < 0) {
				throw new Exception("DataSet not found");
			}
			return count;
		}
		
		/// <summary>
		/// Returns the number of rows in a DataSet
		/// </summary>
		public unsafe int GetDataSetRowCount(string dataSetName) {
			IntPtr mDataSetName;
			if (m_turbine == null) {
				return 0;
			}
			int count;
			mDataSetName = Marshal.StringToHGlobalAuto(dataSetName);
			count = TurbineNative.GetDataSetRowCount(m_turbine, (ushort*)mDataSetName.ToPointer());
			Marshal.FreeHGlobal(mDataSetName);
			// As with the column count, a negative value means the DataSet does not exist.
			if (count < 0) {
				throw new Exception("DataSet not found");
			}
			return count;
		}
		
		/// <summary>
		/// Creates a DataSet from a local XML file. The DataSet is available while
		/// waiting for publishing the media.
		/// </summary>
		public unsafe bool LoadDataSet(string location, string dataSetName, string rowTag, string columnTags) {
			string description = null;
			if (m_turbine == null) {
				return false;
			}
			IntPtr mLocation = Marshal.StringToHGlobalAuto(location);
			IntPtr mDataSetName, mRowTag, mColumnTags;
			mDataSetName = Marshal.StringToHGlobalAuto(dataSetName);
			mRowTag = Marshal.StringToHGlobalAuto(rowTag);
			mColumnTags = Marshal.StringToHGlobalAuto(columnTags);
			int done = TurbineNative.LoadXmlDataSet(m_turbine, (ushort*)mLocation.ToPointer(), (ushort*)mDataSetName.ToPointer(), (ushort*)mRowTag.ToPointer(), (ushort*)mColumnTags.ToPointer());
			Marshal.FreeHGlobal(mLocation);
			Marshal.FreeHGlobal(mDataSetName);
			Marshal.FreeHGlobal(mRowTag);
			Marshal.FreeHGlobal(mColumnTags);
			if (done == 0) {
				switch (m_turbine->errCode) {
					case 1:
						description = "Could not access DataSet XML file";
						break;
					case 2:
						description = "DataSet XML file has bad format";
						break;
				}
				throw new Exception(description);
			}
			return true;
		}
		
		/// <summary>
		/// Creates a DataSet from a DataSet file. The DataSet is available while
		/// waiting for publishing the media.
		/// </summary>
		public unsafe bool LoadDataSet(string location, string dataSetName) {
			string description = null;
			if (m_turbine == null) {
				return false;
			}
			IntPtr mLocation = Marshal.StringToHGlobalAuto(location);
			IntPtr mDataSetName;
			mDataSetName = Marshal.StringToHGlobalAuto(dataSetName);
			int done = TurbineNative.LoadDataSet(m_turbine, (ushort*)mLocation.ToPointer(), (ushort*)mDataSetName.ToPointer());
			Marshal.FreeHGlobal(mLocation);
			Marshal.FreeHGlobal(mDataSetName);
			if (done == 0) {
				switch (m_turbine->errCode) {
					case 1:
						description = "Could not access DataSet file";
						break;
					case 2:
						description = "DataSet file has bad format";
						break;
				}
				throw new Exception(description);
			}
			return true;
		}
		
		public bool LoadDataSetFile(string location, string dataSetName, string rowTag, string columnTags) {
			return LoadDataSet(location, dataSetName, rowTag, columnTags);
		}
		public bool LoadDataSetFile(string location, string dataSetName) {
			return LoadDataSet(location, dataSetName);
		}
		public bool LoadXMLDataSet(string location, string dataSetName, string rowTag, string columnTags) {
			return LoadDataSet(location, dataSetName, rowTag, columnTags);
		}
		public bool LoadXMLDataSetFile(string location, string dataSetName, string rowTag, string columnTags) {
			return LoadDataSet(location, dataSetName, rowTag, columnTags);
		}
		
		/// <summary>
		/// Creates a DataSet from a String containing XML-formatted data. The DataSet is available while waiting
		/// for publishing the media.
		/// </summary>
		public unsafe bool DataSetFromString(string @string, string dataSetName, string rowTag, string columnTags) {
			if (m_turbine == null) {
				return false;
			}
			IntPtr mDataSetName, mRowTag, mColumnTags, mData;
			mDataSetName = Marshal.StringToHGlobalAuto(dataSetName);
			mRowTag = Marshal.StringToHGlobalAuto(rowTag);
			mColumnTags = Marshal.StringToHGlobalAuto(columnTags);
			mData = Marshal.StringToHGlobalAuto(@string);
			int done = TurbineNative.XmlDataSetFromString(m_turbine, (ushort*)mDataSetName.ToPointer(), (ushort*)mRowTag.ToPointer(), (ushort*)mColumnTags.ToPointer(), (ushort*)mData.ToPointer());
			Marshal.FreeHGlobal(mDataSetName);
			Marshal.FreeHGlobal(mRowTag);
			Marshal.FreeHGlobal(mColumnTags);
			Marshal.FreeHGlobal(mData);
			if (done == 0) {
				throw new Exception("DataSet XML string has bad format");
			}
			return true;
		}
		/// <summary>
		/// Creates a DataSet from a String containing formatted data. The DataSet is available while waiting
		/// for publishing the media.
		/// </summary>
		public unsafe bool DataSetFromString(string @string, string dataSetName) {
			if (m_turbine == null) {
				return false;
			}
			IntPtr mDataSetName;
			mDataSetName = Marshal.StringToHGlobalAuto(dataSetName);
			IntPtr mData = Marshal.StringToHGlobalAuto(@string);
			int done = TurbineNative.DataSetFromString(m_turbine, (ushort*)mDataSetName.ToPointer(), (ushort*)mData.ToPointer());
			Marshal.FreeHGlobal(mDataSetName);
			Marshal.FreeHGlobal(mData);
			if (done == 0) {
				throw new Exception("DataSet string has bad format");
			}
			return true;
		}
		
		public bool XMLDataSetFromString(string dataSetName, string rowTag, string columnTags, string @string) {
			return DataSetFromString(@string, dataSetName, rowTag, columnTags);
		}
		
		/// <summary>
		/// Creates a DataSet from a .NET DataTable. The DataSet is available while
		/// waiting for publishing the media. This is an alternate to LoadDataSet which reads
		/// from disk.
		/// </summary>
		public bool DataSetFromDataTable(System.Data.DataTable dataTable) {
			// The DataSet takes the name of the table, and a table with the same name replaces an
			// earlier one through MakeDataSet.
			return DataSetFromDataTable(dataTable, dataTable.TableName);
		}
		/// <summary>
		/// Creates a DataSet from a .NET DataTable. The DataSet is available while
		/// waiting for publishing the media. This is an alternate to LoadDataSet which reads
		/// from disk.
		/// </summary>
		public unsafe bool DataSetFromDataTable(System.Data.DataTable dataTable, string dataSetName) {
			int i;
			string quote, value;
			string columns = "";
			int row;
			string aColumn, data;
			IntPtr mData = IntPtr.Zero;
			i = 0;
			// The do-while loops are each guarded by an if, so a table with no columns gives an
			// empty column list and a table with no rows adds no rows.
			if (i < dataTable.Columns.Count) {
				do {
					aColumn = dataTable.Columns[i].ColumnName;
					if (i == 0) {
						columns = columns + aColumn;
					} else {
						columns = columns + "," + aColumn;
					}
					i = i + 1;
				} while (i < dataTable.Columns.Count);
			}
			IntPtr mDataSetName = Marshal.StringToHGlobalAuto(dataSetName);
			IntPtr mColumns = Marshal.StringToHGlobalAuto(columns);
			// This method returns false if MakeDataSet or any AddDataSetRow below fails.
			bool success = TurbineNative.MakeDataSet(m_turbine, (ushort*)mDataSetName.ToPointer(), (ushort*)mColumns.ToPointer()) != 0;
			row = 0;
			if (row < dataTable.Rows.Count) {
				do {
					data = "";
					i = 0;
					if (i < dataTable.Columns.Count) {
						do {
							value = dataTable.Rows[row][i].ToString();
							if (i == 0) {
								quote = "\u001F";
								data = data + quote + value + quote;
							} else {
								quote = "\u001F";
								data = data + "," + quote + value + quote;
							}
							i = i + 1;
						} while (i < dataTable.Columns.Count);
					}
					mData = Marshal.StringToHGlobalAuto(data);
					if (TurbineNative.AddDataSetRow(m_turbine, (ushort*)mData.ToPointer()) == 0) {
						success = false;
					}
					Marshal.FreeHGlobal(mData);
					row = row + 1;
				} while (row < dataTable.Rows.Count);
			}
			Marshal.FreeHGlobal(mDataSetName);
			Marshal.FreeHGlobal(mColumns);
			return success;
		}
		
		/// <summary>
		/// Creates DataSets from a .NET DataSet. All tables from the DataSet are included.
		/// The new DataSet(s) are available while
		/// waiting for publishing the media. This is an alternate to LoadDataSet which reads
		/// from disk.
		/// </summary>
		public bool DataSetFromDataSet(System.Data.DataSet dotNetDataSet) {
			int t;
			bool success = true;
			t = 0;
			if (t < dotNetDataSet.Tables.Count) {
				do {
					// Once one table has failed, later tables are still converted, but success
					// stays false. The caller gets false if any table failed.
					if (DataSetFromDataTable(dotNetDataSet.Tables[t]) && success) {
						success = true;
					} else {
						success = false;
					}
					t = t + 1;
				} while (t < dotNetDataSet.Tables.Count);
			}
			return success;
		}
		
		/// <summary>
		/// Creates a DataSet from a .NET DataView. The DataSet is available while
		/// waiting for publishing the media. This is an alternate to LoadDataSet which reads
		/// from disk.
		/// </summary>
		public bool DataSetFromDataView(DataView dataView) {
			// The DataSet is named after the view's underlying table.
			return DataSetFromDataView(dataView, dataView.Table.TableName);
		}
		/// <summary>
		/// Creates a DataSet from a .NET DataView. The DataSet is available while
		/// waiting for publishing the media. This is an alternate to LoadDataSet which reads
		/// from disk.
		/// </summary>
		public unsafe bool DataSetFromDataView(DataView dataView, string dataSetName) {
			int i;
			string quote, value;
			string columns = "";
			int row;
			string aColumn, data;
			IntPtr mData = IntPtr.Zero;
			i = 0;
			if (i < dataView.Table.Columns.Count) {
				do {
					aColumn = dataView.Table.Columns[i].ColumnName;
					if (i == 0) {
						columns = columns + aColumn;
					} else {
						columns = columns + "," + aColumn;
					}
					i = i + 1;
				} while (i < dataView.Table.Columns.Count);
			}
			IntPtr mDataSetName = Marshal.StringToHGlobalAuto(dataSetName);
			IntPtr mColumns = Marshal.StringToHGlobalAuto(columns);
			bool success = TurbineNative.MakeDataSet(m_turbine, (ushort*)mDataSetName.ToPointer(), (ushort*)mColumns.ToPointer()) != 0;
			row = 0;
			// Only the rows visible in the view are counted. A view that filters out every row
			// still creates the DataSet, with its columns and no rows.
			if (row < dataView.Count) {
				do {
					data = "";
					i = 0;
					if (i < dataView.Table.Columns.Count) {
						do {
							// Rows are read through the view, so its current filter and sort order
							// decide which rows are sent and in what order. Columns still come
							// from the underlying table.
							value = dataView[row][i].ToString();
							if (i == 0) {
								quote = "\u001F";
								data = data + quote + value + quote;
							} else {
								quote = "\u001F";
								data = data + "," + quote + value + quote;
							}
							i = i + 1;
						} while (i < dataView.Table.Columns.Count);
					}
					mData = Marshal.StringToHGlobalAuto(data);
					if (TurbineNative.AddDataSetRow(m_turbine, (ushort*)mData.ToPointer()) == 0) {
						success = false;
					}
					Marshal.FreeHGlobal(mData);
					row = row + 1;
				} while (row < dataView.Count);
			}
			Marshal.FreeHGlobal(mDataSetName);
			Marshal.FreeHGlobal(mColumns);
			return success;
		}
		
		/// <summary>
		/// Identify Flash variables or Media attributes to publish along with the media. varNames is a
		/// comma-separated list of Var names.
		/// </summary>
		public bool PublishVar(string varNames) {
			return PublishVar(varNames, null, null, null);
		}
		/// <summary>
		/// Identify Flash variables or Media attributes to publish along with the media. 
		/// </summary>
		public bool PublishVar(string varNames, string toFormat, string arrayName) {
			return PublishVar(varNames, toFormat, arrayName, null);
		}
		/// <summary>
		/// Identify Flash variables or Media attributes to publish along with the media. 
		/// </summary>
		public unsafe bool PublishVar(string varNames, string toFormat, string arrayName, string instanceName) {
			string description = null;
			if (m_turbine == null) {
				return false;
			}
			IntPtr mVarNames = Marshal.StringToHGlobalAuto(varNames);
			IntPtr mToFormat, mArrayName, mInstanceName;
			// Null arguments from the shorter overloads are passed to StringToHGlobalAuto as they
			// are, and the native side receives the resulting pointers.
			mToFormat = Marshal.StringToHGlobalAuto(toFormat);
			mArrayName = Marshal.StringToHGlobalAuto(arrayName);
			mInstanceName = Marshal.StringToHGlobalAuto(instanceName);
			int done = TurbineNative.PublishVar(m_turbine, (ushort*)mVarNames.ToPointer(), (ushort*)mToFormat.ToPointer(), (ushort*)mArrayName.ToPointer(), (ushort*)mInstanceName.ToPointer());
			Marshal.FreeHGlobal(mVarNames);
			Marshal.FreeHGlobal(mToFormat);
			Marshal.FreeHGlobal(mArrayName);
			Marshal.FreeHGlobal(mInstanceName);
			if (done == 0) {
				switch (m_turbine->errCode) {
					case 2:
						description = "varNames argument has bad format";
						break;
					case 20:
						description = "Out of memory Publishing variables";
						break;
				}
				throw new Exception(description);
			}
			return true;
		}
		
		/// <summary>
		/// Identify a DataSet to publish along with the media.
		/// </summary>
		public bool PublishDataSet(string dataSetName) {
			return PublishDataSet(dataSetName, null, null, null);
		}
		/// <summary>
		/// Identify a DataSet to publish along with the media.
		/// </summary>
		public bool PublishDataSet(string dataSetName, string toFormat, string arrayName) {
			return PublishDataSet(dataSetName, toFormat, arrayName, null);
		}
		/// <summary>
		/// Identify a DataSet to publish along with the media.
		/// </summary>
		public unsafe bool PublishDataSet(string dataSetName, string toFormat, string arrayName, string instanceName) {
			string description = null;
			if (m_turbine == null) {
				return false;
			}
			IntPtr mDataSetName = Marshal.StringToHGlobalAuto(dataSetName);
			IntPtr mToFormat, mArrayName, mInstanceName;
			mToFormat = Marshal.StringToHGlobalAuto(toFormat);
			mArrayName = Marshal.StringToHGlobalAuto(arrayName);
			mInstanceName = Marshal.StringToHGlobalAuto(instanceName);
			int done = TurbineNative.PublishDataSet(m_turbine, (ushort*)mDataSetName.ToPointer(), (ushort*)mToFormat.ToPointer(), (ushort*)mArrayName.ToPointer(), (ushort*)mInstanceName.ToPointer());
			Marshal.FreeHGlobal(mDataSetName);
			Marshal.FreeHGlobal(mToFormat);
			Marshal.FreeHGlobal(mArrayName);
			Marshal.FreeHGlobal(mInstanceName);
			if (done == 0) {
				switch (m_turbine->errCode) {
					case 1:
						description = "DataSet not found";
						break;
					case 3:
						description = "Error Publishing DataSet";
						break;
					case 20:
						description = "Out of memory Publishing DataSet";
						break;
				}
				throw new Exception(description);
			}
			return true;
		}
		
		/// <summary>
		/// Returns the value of a DataSet cell.
		/// </summary>
		public unsafe string GetDataSetValue(string dataSetName, string columnName, uint rowNumber) {
			if (m_turbine == null) {
				return null;
			}
			ushort * wValue;
			IntPtr mDataSetName = Marshal.StringToHGlobalAuto(dataSetName);
			IntPtr mColumnName = Marshal.StringToHGlobalAuto(columnName);
			wValue = TurbineNative.GetDataSetValue(m_turbine, (ushort*)mDataSetName.ToPointer(), (ushort*)mColumnName.ToPointer(), rowNumber);
			Marshal.FreeHGlobal(mDataSetName);
			Marshal.FreeHGlobal(mColumnName);
			// A null pointer from the native side means the cell could not be read and is turned
			// into an exception.
			if (wValue == null) {
				throw new Exception("Could not retrieve DataSet value");
			}
			return new string((char *)wValue);
		}
		
		/// <summary>
		/// Generates media and saves it to disk, based on the media type (.SWF or .PDF).
		/// </summary>
		public bool GenerateToFile(string filename) {
			// An empty media type lets the native side pick the family type.
			return GenerateToFile(filename, "");
		}
		/// <summary>
		/// Generates media and saves it to disk, based on the media type (.SWF or .PDF).
		/// </summary>
		public unsafe bool GenerateToFile(string filename, string mediaType) {
			string description;
			if (m_turbine == null) {
				return false;
			}
			if (!hasLicense()) {
				return false;
			}
			// The media type string is turned into a family type before the file is written. An
			// empty mediaType, which the one-argument overload passes, is left to the native side
			// to interpret.
			int familyType = getFamilyType(mediaType);
			IntPtr mFilename = Marshal.StringToHGlobalAuto(filename);
			int done = TurbineNative.GenerateToFile(m_turbine, (ushort*)mFilename.ToPointer(), familyType);
			Marshal.FreeHGlobal(mFilename);
			if (done == 0) {
				// Unlike the other error switches, this one has a default, so the exception always
				// carries a message.
				switch (m_turbine->errCode) {
					case 1:
						description = "Could not save file";
						break;
					case 20:
						description = "Out of memory generating media file";
						break;
					default:
						description = "Error generating to file";
						break;
				}
				throw new Exception(description);
			}
			return true;
		}
		
		/// <summary>
		/// Generates the Flash file from a previously loaded template. Can be served to the browser as a stream of HTML-MIME, Flash-MIME, or saved to a Flash SWF file, or a PDF.
		/// </summary>
		public bool Generate() {
			return Generate("");
		}
		
		/// <summary>
		/// Generates the Flash file from a previously loaded template. Can be served to the browser as a stream of HTML-MIME, Flash-MIME, or saved to a Flash SWF file.
		/// </summary>
		public bool GenerateFlash() {
			return Generate("flash");
		}
		
		/// <summary>
		/// Generates a PDF file from a previously loaded template. Can be served to the browser as a stream of HTML-MIME, PDF-MIME, or saved to a file.
		/// </summary>
		public bool GeneratePDF() {
			return Generate("pdf");
		}
		
		/// <summary>
		/// Generates the Flash media into memory.
		/// </summary>
		public Array GenerateToMemory() {
			return GenerateToMemory("flash");
		}
		public bool GenerateHTMLFirst() {
			return GenerateHTMLFirst("");
		}
		/// <summary>
		/// Cache the media. Used with ServeCached to get better performance.
		/// </summary>
		public bool Cache(string expires) {
			return Cache(expires, "");
		}
		/// <summary>
		/// Serves the cached media. Must be accompanied by Cache at least once prior to this call. This is a reference key (a virtual URL) of the media that was returned by Cache.
		/// </summary>
		public bool ServeCached(string reference) {
			return ServeCached(reference, "");
		}
		/// <summary>
		/// Ready to cache the media.
		/// </summary>
		public bool CacheMedia(string reference, string expires) {
			return CacheMedia(reference, expires, "");
		}
		/// <summary>
		/// Ready to cache the media.
		/// </summary>
		public unsafe bool CacheMedia(string reference, string expires, string mediaType) {
			if (m_turbine == null) {
				return false;
			}
			int familyType = getFamilyType(mediaType);
			IntPtr mReference = Marshal.StringToHGlobalAuto(reference);
			IntPtr mExpires = Marshal.StringToHGlobalAuto(expires);
			int done = TurbineNative.CacheMedia(m_turbine, (ushort*)mReference.ToPointer(), (ushort*)mExpires.ToPointer(), familyType);
			Marshal.FreeHGlobal(mReference);
			Marshal.FreeHGlobal(mExpires);
			if (done == 0) {
				string description;
				// Only code 2 is blamed on the expires format. All other failures share one
				// message.
				if (m_turbine->errCode != 2) {
					description = "Error preparing to cache media";
				} else {
					description = "The expires parameter has bad format";
				}
				throw new Exception(description);
			}
			return true;
		}
		/// <summary>
		/// Ready to cache the media.
		/// </summary>
		public bool CacheMovie(string reference, string expires) {
			return CacheMovie(reference, expires, "");
		}
		/// <summary>
		/// Ready to cache the media.
		/// </summary>
		public bool CacheMovie(string reference, string expires, string mediaType) {
			return CacheMedia(reference, expires, mediaType);
		}
		public bool IEOptimize() {
			return IEOptimize("");
		}
		
		/// <summary>
		/// Return internal configuration, version, expiration date, trial or license status, valid URLs for this license.
		/// </summary>
		[System.ComponentModel.Description("Get Configuration Information"), Browsable(false)]
		public unsafe string Info {
			get {
				StringBuilder text = new StringBuilder();
				text.AppendFormat("{0} {1} (.NET)<br/>\n", "Turbine 7 SDK", "Evaluation");
				// The version string ends with an embedded \0 character, which becomes part of the
				// formatted text.
				text.AppendFormat("Version: {0}<br/>\n", "7.1.000.2\0");
				text.Append("Copyright 2004-2008, Sample Vendor Ltd");
				text.Append("<br/>\n<br/>\n");
				text.Append(new string((char *)TurbineNative.GetInfo(m_turbine)));
				return text.ToString();
			}
		}
		
		// *** FRAME CONTROL ***
		/// <summary>
		/// Render a number of frames
		/// </summary>
		public bool ShowFrame() {
			return ShowFrame(1);
		}
		/// <summary>
		/// Render a number of frames
		/// </summary>
		public unsafe bool ShowFrame(int numFrames) {
			TurbineClass * mT = m_turbine;
			if (mT == null) {
				return false;
			}
			// Zero or negative counts are raised to 1, so at least one frame is always rendered.
			if (numFrames < 1) {
				numFrames = 1;
			}
			TurbineNative.ShowFrame(mT, (uint)numFrames);
			return true;
		}
		
		/// <summary>
		/// Controls the frame number of the media
		/// </summary>
		[System.ComponentModel.Description("Current Frame number"), Browsable(false)]
		public unsafe int Frame {
			get {
				TurbineClass * mT = m_turbine;
				if (mT == null) {
					return 0;
				}
				// The native frame counter is unsigned, so it is cast to int here.
				return (int)TurbineNative.GetFrame(mT);
			}
			set {
				TurbineClass * mT = m_turbine;
				if (mT != null) {
					// A negative frame number is cast to uint and wraps around.
					TurbineNative.SetFrame(mT, (uint)value);
				}
			}
		}
		
		/// <summary>
		/// Resets the render flags
		/// </summary>
		public unsafe bool Reset() {
			TurbineClass * mT = m_turbine;
			if (mT == null) {
				return false;
			}
			TurbineNative.Reset(mT);
			return true;
		}
		/// <summary>
		/// Reset the entire library.
		/// </summary>
		public unsafe bool SystemReset() {
			TurbineClass * mT = m_turbine;
			if (mT == null) {
				return false;
			}
			TurbineNative.SystemReset(mT);
			return true;
		}
		
		/// <summary>
		/// Media width in pixels
		/// </summary>
		[System.ComponentModel.Description("Media Width"), Category("Media"), DefaultValue("550")]
		public unsafe int Width {
			get {
				TurbineClass * mT = m_turbine;
				if (mT == null) {
					return m_width;
				}
				// media.width holds the zoomed size. The getter divides by zoomPercent and the
				// setter multiplies by it, so at a zoom of 2.0 a Width of 300 is stored as 600 and
				// read back as 300.
				double zoomPercent = mT->zoomPercent;
				return (int)(getVarInt("media.width") / zoomPercent);
			}
			// m_width is always updated, even when no native instance exists. The getter returns
			// that cached value until the instance is created.
			set {
				m_width = value;
				TurbineClass * mT = m_turbine;
				if (mT != null) {
					// The product is truncated to int, so at a zoom of 1.5 a width of 301 is
					// stored as 451 and reads back as 300.
					set_Var("media.width", (int)(mT->zoomPercent * value));
				}
			}
		}
		
		/// <summary>
		/// Media height in pixels
		/// </summary>
		[System.ComponentModel.Description("Media Height"), Category("Media"), DefaultValue("400")]
		public unsafe int Height {
			get {
				TurbineClass * mT = m_turbine;
				if (mT == null) {
					return m_height;
				}
				double zoomPercent = mT->zoomPercent;
				return (int)(getVarInt("media.height") / zoomPercent);
			}
			set {
				m_height = value;
				TurbineClass * mT = m_turbine;
				if (mT != null) {
					set_Var("media.height", (int)(mT->zoomPercent * value));
				}
			}
		}
		
		/// <summary>
		/// Media background color. Defaults to white.
		/// </summary>
		[System.ComponentModel.Description("Background Media Color"), Category("Media")]
		public Color Color {
			get { return m_color; }
		}
		
		/// <summary>
		/// Frame rate in fps.
		/// </summary>
		[System.ComponentModel.Description("Media Frame Rate"), Category("Media"), DefaultValue("12")]
		public unsafe int FrameRate {
			get {
				if (m_turbine == null) {
					return m_frameRate;
				}
				return getVarInt("media.framerate");
			}
			set {
				m_frameRate = value;
				// The cached field is updated before the native variable. When no native instance
				// exists, set_Var does nothing and the cached value is what the getter returns.
				set_Var("media.framerate", value);
			}
		}
		
		/// <summary>
		/// Read-only property. Number of frames in the media.
		/// </summary>
		[System.ComponentModel.Description("Read-only. Media Number of Frames"), Browsable(false)]
		public unsafe int NumFrames {
			// NumFrames, like FontList and Info, passes m_turbine on without checking it for null.
			get {
				return (int)TurbineNative.GetNumFrames(m_turbine);
			}
		}
		/// <summary>
		/// Valid range is from 0 (no compression) to 9 (maximum compression).
		/// </summary>
		[System.ComponentModel.Description("Media Compression Rate. Valid range is from 0 (no compression) to 9 (maximum compression)"), DefaultValue("1"), Category("Media")]
		public unsafe int Compress {
			get {
				if (m_turbine == null) {
					return m_compress;
				}
				return getVarInt("media.compress");
			}
			set {
				// Values outside 0 to 9 are ignored without any error. Both the cached field and
				// the media variable keep their previous value.
				if (value >= 0 && value <= 9) {
					m_compress = value;
					set_Var("media.compress", value);
				}
			}
		}
		
		/// <summary>
		/// Protects the media from editing.
		/// </summary>
		[System.ComponentModel.Description("Media is Protected from editing?"), DefaultValue("true"), Category("Media")]
		public unsafe bool Protect {
			get {
				if (m_turbine == null) {
					return m_protect;
				}
				return getVarBool("media.protect");
			}
			set {
				m_protect = value;
				set_Var("media.protect", value);
			}
		}
		
		/// <summary>
		/// Activate debugger
		/// </summary>
		[System.ComponentModel.Description("Is Debug activated?"), DefaultValue("false"), Category("Media")]
		public unsafe bool Debug {
			get {
				if (m_turbine == null) {
					return m_debug;
				}
				return getVarBool("media.debug");
			}
			set {
				m_debug = value;
				set_Var("media.debug", value);
			}
		}
		
		/// <summary>
		/// Identify a specific Flash version instead of latest. 
		/// </summary>
		[System.ComponentModel.Description("Flash Version"), DefaultValue("6"), Category("Media")]
		public unsafe string FlashVersion {
			get {
				if (m_turbine == null) {
					return m_flashVersion;
				}
				return getVar("media.flash.version");
			}
			set {
				m_flashVersion = value;
				set_Var("media.flash.version", value);
			}
		}
		
		/// <summary>
		/// Identify a specific PDF version instead of latest.
		/// </summary>
		[System.ComponentModel.Description("PDF Version"), DefaultValue("2"), Category("Media")]
		public unsafe string PDFVersion {
			get {
				if (m_turbine == null) {
					return m_pdfVersion;
				}
				return getVar("media.pdf.version");
			}
			set {
				m_pdfVersion = value;
				set_Var("media.pdf.version", value);
			}
		}
		
		/// <summary>
		/// Specify which permissions the generated PDF file has.
		/// </summary>
		[System.ComponentModel.Description("PDF Permissions"), Category("Media")]
		public unsafe string PDFPermissions {
			get {
				if (m_turbine == null) {
					return m_pdfPermissions;
				}
				return getVar("media.pdf.permissions");
			}
			set {
				m_pdfPermissions = value;
				set_Var("media.pdf.permissions", value);
			}
		}
		
		/// <summary>
		/// Specify the password for opening the PDF file (user or open password).
		/// </summary>
		[System.ComponentModel.Description("PDF User Password"), Category("Media")]
		public unsafe string PDFUserPassword {
			get {
				if (m_turbine == null) {
					return m_pdfUserPassword;
				}
				return getVar("media.pdf.userpassword");
			}
			set {
				m_pdfUserPassword = value;
				set_Var("media.pdf.userpassword", value);
			}
		}
		
		/// <summary>
		/// Specify the password for changing the PDF permissions (owner password).
		/// </summary>
		[System.ComponentModel.Description("PDF Owner Password"), Category("Media")]
		public unsafe string PDFOwnerPassword {
			get {
				if (m_turbine == null) {
					return m_pdfOwnerPassword;
				}
				return getVar("media.pdf.ownerpassword");
			}
			set {
				m_pdfOwnerPassword = value;
				set_Var("media.pdf.ownerpassword", value);
			}
		}
		
		/// <summary>
		/// Identify type of the logging
		/// </summary>
		[System.ComponentModel.Description("Type of Logging. Valid values are: errors, warnings or info or a combination of any"), DefaultValue("errors, warnings"), Category("System")]
		public unsafe string Log {
			get {
				if (m_turbine == null) {
					return m_log;
				}
				return getVar("system.log");
			}
			set {
				m_log = value;
				set_Var("system.log", value);
			}
		}
		
		/// <summary>
		/// Identify place where to log. Valid values are: file or media or a combination of any.
		/// </summary>
		[System.ComponentModel.Description("Place to Log. Valid values are: file or media or a combination of any"), DefaultValue("media"), Category("System")]
		public unsafe string LogTo {
			get {
				if (m_turbine == null) {
					return m_logTo;
				}
				return getVar("system.logto");
			}
			set {
				m_logTo = value;
				set_Var("system.logto", value);
			}
		}
		
		/// <summary>
		/// Development license key 1.
		/// </summary>
		[System.ComponentModel.Description("Development Key1"), Browsable(false)]
		public int Key1 {
			get { return key1; }
			set { key1 = value; }
		}
		/// <summary>
		/// Development license key 2.
		/// </summary>
		[System.ComponentModel.Description("Development Key2"), Browsable(false)]
		public int Key2 {
			get { return key2; }
			set { key2 = value; }
		}
		/// <summary>
		/// Development key.
		/// </summary>
		[System.ComponentModel.Description("Development Key"), Browsable(false)]
		public string Key {
			get { return key; }
			set { key = value; }
		}
		/// <summary>
		/// Runs the same native cleanup as Dispose and stops the finalizer from running it a second
		/// time.
		/// </summary>
		public void fx() {
			GC.SuppressFinalize(this);
			Dispose(false);
		}
	}
}
