// A plain stand-in for the native media engine, which can't be had here: no native library, only
// the entry points that Turbine7 calls. Each instance's vars, DataSets, templates, frames and what
// is published live on the managed side. CheckLicense always refuses; past it, rendering makes no
// real SWF or PDF, only a plain text body listing the published vars and DataSets.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml;

namespace Turbine {
	/// <summary>
	/// The engine instance in unmanaged memory. errCode is set on each failure: 1 cannot access,
	/// 2 bad format, 20 out of memory.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct TurbineClass {
		public int errCode;
		public double zoomPercent;
	}

	public static unsafe class TurbineNative {
		private class Copy {
			public string expires;
			public DateTime until;
			public byte[] media;
		}

		private class Instance {
			public string baseDirectory;
			public Dictionary<string, string> vars = new Dictionary<string, string>();
			public Dictionary<string, DataTable> dataSets = new Dictionary<string, DataTable>();
			public DataTable current;
			public Dictionary<string, XmlDocument> templates = new Dictionary<string, XmlDocument>();
			public List<string> publishedVars = new List<string>();
			public List<string> publishedDataSets = new List<string>();
			public uint numFrames;
			public uint frame;
			public string cacheKey;
			public Copy cacheCopy;
			public Dictionary<string, Copy> cache = new Dictionary<string, Copy>();
			// Strings and memory handed out, kept until the instance's next call or its Destroy.
			public List<IntPtr> kept = new List<IntPtr>();

			public Instance(string baseDirectory) {
				this.baseDirectory = baseDirectory;
			}
		}

		private static Dictionary<IntPtr, Instance> instances = new Dictionary<IntPtr, Instance>();

		private static Instance Of(TurbineClass* t) {
			Instance instance;
			lock (instances) {
				instance = instances[(IntPtr)t];
			}
			foreach (IntPtr p in instance.kept) {
				Marshal.FreeHGlobal(p);
			}
			instance.kept.Clear();
			return instance;
		}

		private static int Fail(TurbineClass* t, int errCode) {
			t->errCode = errCode;
			return 0;
		}

		// Strings coming in were made by Marshal.StringToHGlobalAuto.
		private static string In(ushort* s) {
			return Marshal.PtrToStringAuto((IntPtr)s);
		}

		private static ushort* Out(Instance instance, string s) {
			IntPtr p = Marshal.StringToHGlobalUni(s);
			instance.kept.Add(p);
			return (ushort*)p;
		}

		private static void* Out(Instance instance, byte[] media, int* outSize) {
			IntPtr p = Marshal.AllocHGlobal(Math.Max(media.Length, 1));
			Marshal.Copy(media, 0, p, media.Length);
			instance.kept.Add(p);
			*outSize = media.Length;
			return (void*)p;
		}

		private static string PathOf(Instance instance, ushort* location) {
			return Path.Combine(instance.baseDirectory, In(location));
		}

		public static TurbineClass* New(ushort* baseDirectory) {
			TurbineClass* t = (TurbineClass*)Marshal.AllocHGlobal(sizeof(TurbineClass));
			t->errCode = 0;
			t->zoomPercent = 1.0;
			lock (instances) {
				instances[(IntPtr)t] = new Instance(In(baseDirectory));
			}
			return t;
		}

		public static void Destroy(TurbineClass* t) {
			Of(t);
			lock (instances) {
				instances.Remove((IntPtr)t);
			}
		}

		public static void Delete(void* t) {
			Marshal.FreeHGlobal((IntPtr)t);
		}

		public static int CheckLicense(TurbineClass* t, ushort* key, int product) {
			return 0;
		}

		public static ushort* GetInfo(TurbineClass* t) {
			Instance instance = Of(t);
			return Out(instance, "Base directory: " + instance.baseDirectory + "<br/>\nNo license");
		}

		// *** VARS ***
		private static string Var(Instance instance, string name) {
			string value;
			return instance.vars.TryGetValue(name, out value) ? value : "";
		}

		public static int SetVar(TurbineClass* t, ushort* name, ushort* value) {
			Of(t).vars[In(name)] = In(value);
			return 1;
		}

		public static ushort* GetVar(TurbineClass* t, ushort* name) {
			Instance instance = Of(t);
			return Out(instance, Var(instance, In(name)));
		}

		// The var as a number, or otherwise when it is unset or no number.
		public static int GetVarFlag(TurbineClass* t, ushort* name, int otherwise) {
			int value;
			return int.TryParse(Var(Of(t), In(name)), out value) ? value : otherwise;
		}

		// A variables file is name=value lines.
		public static int LoadVarFile(TurbineClass* t, ushort* location) {
			Instance instance = Of(t);
			string[] lines;
			try {
				lines = File.ReadAllLines(PathOf(instance, location));
			} catch (Exception) {
				return Fail(t, 1);
			}
			foreach (string line in lines) {
				int equals = line.IndexOf('=');
				if (line.Length > 0 && equals < 1) {
					return Fail(t, 2);
				}
				if (equals > 0) {
					instance.vars[line.Substring(0, equals)] = line.Substring(equals + 1);
				}
			}
			return 1;
		}

		// *** TEMPLATES ***
		private static int ReadTemplate(TurbineClass* t, Instance instance, ushort* location, string name) {
			string path = PathOf(instance, location);
			XmlDocument document = null;
			try {
				string extension = Path.GetExtension(path).ToLowerInvariant();
				if (extension == ".xml" || extension == ".mml") {
					document = new XmlDocument();
					document.Load(path);
				} else {
					File.ReadAllBytes(path);
				}
			} catch (XmlException) {
				return Fail(t, 2);
			} catch (Exception) {
				return Fail(t, 1);
			}
			instance.templates[name] = document;
			return 1;
		}

		public static int Load(TurbineClass* t, ushort* location, ushort* instanceName) {
			return ReadTemplate(t, Of(t), location, In(instanceName) ?? "");
		}

		public static int Include(TurbineClass* t, ushort* location) {
			return ReadTemplate(t, Of(t), location, In(location));
		}

		public static int Create(TurbineClass* t, ushort* mmlTags, ushort* instanceName) {
			if (Of(t).templates.Count == 0) {
				return Fail(t, 2);
			}
			try {
				new XmlDocument().LoadXml("<mml>" + In(mmlTags) + "</mml>");
			} catch (XmlException) {
				return Fail(t, 2);
			}
			return 1;
		}

		public static int Script(TurbineClass* t, ushort* script) {
			return Of(t).templates.Count == 0 ? Fail(t, 2) : 1;
		}

		// The font attributes that the loaded templates name, comma-separated.
		public static ushort* GetFontList(TurbineClass* t) {
			Instance instance = Of(t);
			List<string> fonts = new List<string>();
			foreach (XmlDocument document in instance.templates.Values) {
				if (document != null) {
					foreach (XmlNode font in document.SelectNodes("//@font")) {
						if (!fonts.Contains(font.Value)) {
							fonts.Add(font.Value);
						}
					}
				}
			}
			return Out(instance, string.Join(",", fonts));
		}

		// *** DATASETS ***
		// A row is comma-separated values; a value wrapped in a U+001F pair may hold commas.
		private static List<string> Values(string row) {
			List<string> values = new List<string>();
			int i = 0;
			while (true) {
				int end;
				if (i < row.Length && row[i] == '\u001F') {
					end = row.IndexOf('\u001F', i + 1);
					if (end < 0) {
						return null;
					}
					values.Add(row.Substring(i + 1, end - i - 1));
					end = end + 1;
				} else {
					end = row.IndexOf(',', i);
					if (end < 0) {
						end = row.Length;
					}
					values.Add(row.Substring(i, end - i).Trim());
				}
				if (end >= row.Length) {
					return values;
				}
				if (row[end] != ',') {
					return null;
				}
				i = end + 1;
			}
		}

		private static DataTable Find(Instance instance, string dataSetName) {
			DataTable table;
			instance.dataSets.TryGetValue(dataSetName, out table);
			return table;
		}

		private static DataTable Make(Instance instance, string dataSetName, string columns) {
			List<string> names = Values(columns);
			if (names == null || names.Contains("")) {
				return null;
			}
			DataTable table = new DataTable(dataSetName);
			try {
				foreach (string name in names) {
					table.Columns.Add(name);
				}
			} catch (DuplicateNameException) {
				return null;
			}
			instance.dataSets[dataSetName] = table;
			return table;
		}

		private static bool AddRow(DataTable table, string row) {
			List<string> values = Values(row);
			if (table == null || values == null || values.Count != table.Columns.Count) {
				return false;
			}
			table.Rows.Add(values.ToArray());
			return true;
		}

		// Sets successive cells of a column, which is added when the DataSet lacks it, from
		// startRow on; a row one past the last is added.
		private static int SetCells(TurbineClass* t, ushort* dataSetName, ushort* columnName, uint startRow, List<string> values) {
			DataTable table = Find(Of(t), In(dataSetName));
			string column = In(columnName);
			if (table == null || values == null || column == "" || startRow > table.Rows.Count) {
				return Fail(t, 2);
			}
			if (!table.Columns.Contains(column)) {
				table.Columns.Add(column);
			}
			for (int i = 0; i < values.Count; i++) {
				if (startRow + i == table.Rows.Count) {
					table.Rows.Add();
				}
				table.Rows[(int)startRow + i][column] = values[i];
			}
			return 1;
		}

		// A DataSet file or string has the columns on its first line and a row on each further line.
		private static int FromLines(TurbineClass* t, Instance instance, ushort* dataSetName, string text) {
			string[] lines = text.Split(new string[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);
			DataTable table = lines.Length == 0 ? null : Make(instance, In(dataSetName), lines[0]);
			if (table == null) {
				return Fail(t, 2);
			}
			for (int i = 1; i < lines.Length; i++) {
				if (!AddRow(table, lines[i])) {
					return Fail(t, 2);
				}
			}
			return 1;
		}

		// Each rowTag element is a row; the text of its columnTags children are the cells.
		private static int FromXml(TurbineClass* t, Instance instance, XmlDocument document, ushort* dataSetName, ushort* rowTag, ushort* columnTags) {
			DataTable table = Make(instance, In(dataSetName), In(columnTags));
			if (table == null) {
				return Fail(t, 2);
			}
			foreach (XmlElement element in document.GetElementsByTagName(In(rowTag))) {
				DataRow row = table.Rows.Add();
				foreach (DataColumn column in table.Columns) {
					XmlElement cell = element[column.ColumnName];
					if (cell != null) {
						row[column] = cell.InnerText;
					}
				}
			}
			return 1;
		}

		public static int MakeDataSet(TurbineClass* t, ushort* dataSetName, ushort* columns) {
			Instance instance = Of(t);
			instance.current = Make(instance, In(dataSetName), In(columns));
			return instance.current == null ? Fail(t, 2) : 1;
		}

		public static int AddDataSetRow(TurbineClass* t, ushort* dataSetRow) {
			return AddRow(Of(t).current, In(dataSetRow)) ? 1 : Fail(t, 2);
		}

		public static int AddDataSetValue(TurbineClass* t, ushort* dataSetName, ushort* columnName, uint rowNumber, ushort* value) {
			return SetCells(t, dataSetName, columnName, rowNumber, new List<string> { In(value) });
		}

		public static int AddDataSetColumn(TurbineClass* t, ushort* dataSetName, ushort* columnName, uint startRowNumber, ushort* values) {
			return SetCells(t, dataSetName, columnName, startRowNumber, Values(In(values)));
		}

		public static int GetDataSetColumnCount(TurbineClass* t, ushort* dataSetName) {
			DataTable table = Find(Of(t), In(dataSetName));
			return table == null ? -1 : table.Columns.Count;
		}

		public static int GetDataSetRowCount(TurbineClass* t, ushort* dataSetName) {
			DataTable table = Find(Of(t), In(dataSetName));
			return table == null ? -1 : table.Rows.Count;
		}

		public static ushort* GetDataSetValue(TurbineClass* t, ushort* dataSetName, ushort* columnName, uint rowNumber) {
			Instance instance = Of(t);
			DataTable table = Find(instance, In(dataSetName));
			string column = In(columnName);
			if (table == null || !table.Columns.Contains(column) || rowNumber >= table.Rows.Count) {
				Fail(t, 2);
				return null;
			}
			return Out(instance, table.Rows[(int)rowNumber][column].ToString());
		}

		public static int LoadXmlDataSet(TurbineClass* t, ushort* location, ushort* dataSetName, ushort* rowTag, ushort* columnTags) {
			Instance instance = Of(t);
			XmlDocument document = new XmlDocument();
			try {
				document.Load(PathOf(instance, location));
			} catch (XmlException) {
				return Fail(t, 2);
			} catch (Exception) {
				return Fail(t, 1);
			}
			return FromXml(t, instance, document, dataSetName, rowTag, columnTags);
		}

		public static int XmlDataSetFromString(TurbineClass* t, ushort* dataSetName, ushort* rowTag, ushort* columnTags, ushort* data) {
			XmlDocument document = new XmlDocument();
			try {
				document.LoadXml(In(data));
			} catch (XmlException) {
				return Fail(t, 2);
			}
			return FromXml(t, Of(t), document, dataSetName, rowTag, columnTags);
		}

		public static int LoadDataSet(TurbineClass* t, ushort* location, ushort* dataSetName) {
			Instance instance = Of(t);
			string text;
			try {
				text = File.ReadAllText(PathOf(instance, location));
			} catch (Exception) {
				return Fail(t, 1);
			}
			return FromLines(t, instance, dataSetName, text);
		}

		public static int DataSetFromString(TurbineClass* t, ushort* dataSetName, ushort* data) {
			return FromLines(t, Of(t), dataSetName, In(data));
		}

		// *** PUBLISHING ***
		public static int PublishVar(TurbineClass* t, ushort* varNames, ushort* toFormat, ushort* arrayName, ushort* instanceName) {
			List<string> names = Values(In(varNames));
			if (names == null || names.Contains("")) {
				return Fail(t, 2);
			}
			Of(t).publishedVars.AddRange(names);
			return 1;
		}

		public static int PublishDataSet(TurbineClass* t, ushort* dataSetName, ushort* toFormat, ushort* arrayName, ushort* instanceName) {
			Instance instance = Of(t);
			string name = In(dataSetName);
			if (Find(instance, name) == null) {
				return Fail(t, 1);
			}
			instance.publishedDataSets.Add(name);
			return 1;
		}

		// *** RENDERING ***
		// Reached only past the licence: a plain text body listing the published vars and
		// DataSets, and a copy kept where CacheMedia asked for one.
		private static byte[] Render(Instance instance) {
			StringBuilder body = new StringBuilder();
			foreach (string name in instance.publishedVars) {
				body.Append(name + "=" + Var(instance, name) + "\n");
			}
			foreach (string name in instance.publishedDataSets) {
				body.Append(name + ":\n");
				foreach (DataRow row in Find(instance, name).Rows) {
					body.Append(string.Join(",", row.ItemArray) + "\n");
				}
			}
			byte[] media = Encoding.UTF8.GetBytes(body.ToString());
			if (instance.cacheKey != null) {
				instance.cacheCopy.media = media;
				instance.cache[instance.cacheKey] = instance.cacheCopy;
				instance.cacheKey = null;
			}
			return media;
		}

		// "flash" or "swf" 0, "pdf" 1, "html" 4, "" 0, other words -1.
		public static int GetFamilyType(TurbineClass* t, ushort* mediaType) {
			switch (In(mediaType).ToLowerInvariant()) {
				case "":
				case "flash":
				case "swf":
					return 0;
				case "pdf":
					return 1;
				case "html":
					return 4;
				default:
					return -1;
			}
		}

		public static int GenerateToFile(TurbineClass* t, ushort* filename, int familyType) {
			Instance instance = Of(t);
			byte[] media = Render(instance);
			try {
				File.WriteAllBytes(PathOf(instance, filename), media);
			} catch (Exception) {
				return Fail(t, 1);
			}
			return 1;
		}

		// Renders into the engine's memory.
		public static void* Generate(TurbineClass* t, int familyType, int* outSize) {
			Instance instance = Of(t);
			return Out(instance, Render(instance), outSize);
		}

		public static int CacheMedia(TurbineClass* t, ushort* reference, ushort* expires, int familyType) {
			Copy copy = new Copy();
			copy.expires = In(expires);
			if (!DateTime.TryParse(copy.expires, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal, out copy.until)) {
				return Fail(t, 2);
			}
			Instance instance = Of(t);
			instance.cacheKey = In(reference) + "|" + familyType;
			instance.cacheCopy = copy;
			return 1;
		}

		// The copy cached under reference for familyType, with its expires; null when there is
		// none or it has expired.
		public static void* GetCachedMedia(TurbineClass* t, ushort* reference, int familyType, int* outSize, ushort** expires) {
			Instance instance = Of(t);
			Copy copy;
			if (!instance.cache.TryGetValue(In(reference) + "|" + familyType, out copy) || copy.until < DateTime.UtcNow) {
				return null;
			}
			*expires = Out(instance, copy.expires);
			return Out(instance, copy.media, outSize);
		}

		// *** FRAMES ***
		public static void ShowFrame(TurbineClass* t, uint numFrames) {
			Instance instance = Of(t);
			instance.numFrames = instance.numFrames + numFrames;
			instance.frame = instance.numFrames;
		}

		public static uint GetFrame(TurbineClass* t) {
			return Of(t).frame;
		}

		public static void SetFrame(TurbineClass* t, uint frame) {
			Of(t).frame = frame;
		}

		public static uint GetNumFrames(TurbineClass* t) {
			return Of(t).numFrames;
		}

		// Clears what is published.
		public static void Reset(TurbineClass* t) {
			Instance instance = Of(t);
			instance.publishedVars.Clear();
			instance.publishedDataSets.Clear();
		}

		// Clears the whole instance.
		public static void SystemReset(TurbineClass* t) {
			Instance instance = Of(t);
			lock (instances) {
				instances[(IntPtr)t] = new Instance(instance.baseDirectory);
			}
		}
	}
}
