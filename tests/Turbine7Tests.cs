/*
 * Each test runs on a fresh Turbine7 and a temporary folder that Dispose deletes, and every
 * template, variables file and DataSet file is written there and passed by full path. Web
 * behaviour is tested by putting an HttpContext over a Request that records headers and body. A
 * new Turbine7 is then made, so that the request is in place before the component exists. Dispose
 * sets the context back to null, so the next test starts outside any request.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Web;
using System.Web.Hosting;
using Turbine;
using Xunit;

// One test for each thing the component does, through new Turbine7() as a caller uses it, then
// the error paths those rest on.
public class Turbine7Tests : IDisposable {
	private Turbine7 turbine = new Turbine7();
	private string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

	public Turbine7Tests() {
		Directory.CreateDirectory(folder);
	}

	public void Dispose() {
		turbine.Dispose();
		// HttpContext.Current is static, so leaving it set would put later tests inside this
		// test's request.
		HttpContext.Current = null;
		Directory.Delete(folder, true);
	}

	private string Write(string name, string text) {
		string path = Path.Combine(folder, name);
		File.WriteAllText(path, text);
		return path;
	}

	// An HTTP/1.0 request whose response headers and body are caught.
	private class Request : SimpleWorkerRequest {
		private string userAgent;
		public MemoryStream body = new MemoryStream();
		public Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

		/// <summary>
		/// This makes the request path /page.aspx, which Cache passes to CacheMedia as
		/// context.Request.Path. The StringWriter gets no output here, as the overrides below catch
		/// the response.
		/// </summary>
		public Request(string userAgent) : base("/", Path.GetTempPath(), "page.aspx", "", new StringWriter()) {
			this.userAgent = userAgent;
		}
		/// <summary>
		/// ASP.NET takes SERVER_PROTOCOL from this, so Init compares HTTP/1.0.
		/// </summary>
		public override string GetHttpVersion() {
			return "HTTP/1.0";
		}
		public override string GetKnownRequestHeader(int index) {
			return index == HeaderUserAgent ? userAgent : base.GetKnownRequestHeader(index);
		}
		public override void SendResponseFromMemory(byte[] data, int length) {
			body.Write(data, 0, length);
		}
		/// <summary>
		/// Keys ignore case, so the test's Content-length finds the Content-Length header.
		/// </summary>
		public override void SendKnownResponseHeader(int index, string value) {
			headers[GetKnownResponseHeaderName(index)] = value;
		}
		public override void SendUnknownResponseHeader(string name, string value) {
			headers[name] = value;
		}
	}

	private Request InRequest(string userAgent) {
		Request request = new Request(userAgent);
		// This is set before the new Turbine7 is made, as Init reads the protocol and user agent
		// from HttpContext.Current.
		HttpContext.Current = new HttpContext(request);
		turbine = new Turbine7();
		return request;
	}

	/// <summary>
	/// The defaults are PreInit's values, pushed through Init's property setters. Info contains the
	/// base directory because the stub's GetInfo text starts with the directory that Init passed to
	/// New.
	/// </summary>
	[Fact]
	public void CreateReadsDefaultsBackAndTellsInfo() {
		Assert.Equal(550, turbine.Width);
		Assert.Equal(400, turbine.Height);
		Assert.Equal(Color.White.ToArgb(), turbine.Color.ToArgb());
		Assert.Equal(12, turbine.FrameRate);
		Assert.Equal(1, turbine.Compress);
		Assert.True(turbine.Protect);
		Assert.False(turbine.Debug);
		Assert.Equal("6", turbine.FlashVersion);
		Assert.Equal("2", turbine.PDFVersion);
		Assert.Equal("errors, warnings", turbine.Log);
		Assert.Equal("media", turbine.LogTo);
		Assert.Equal(AppDomain.CurrentDomain.BaseDirectory, turbine.BaseDirectory);
		Assert.Contains(turbine.BaseDirectory, turbine.Info);
	}

	/// <summary>
	/// Compress 10 is expected to leave the 9 set before it in place, and the engine is expected to
	/// hold that 9 as the media.compress var.
	/// </summary>
	[Fact]
	public void MediaPropertiesGoToTheEngine() {
		turbine.Width = 300;
		turbine.Height = 200;
		turbine.FrameRate = 24;
		turbine.Compress = 9;
		turbine.Compress = 10;
		turbine.Protect = false;
		turbine.Debug = true;
		turbine.FlashVersion = "8";
		turbine.PDFVersion = "5";
		turbine.PDFPermissions = "print";
		turbine.PDFUserPassword = "user";
		turbine.PDFOwnerPassword = "owner";
		turbine.Log = "info";
		turbine.LogTo = "file";
		Assert.Equal(new object[] { 300, 200, 24, 9, false, true, "8", "5", "print", "user", "owner", "info", "file" },
			new object[] { turbine.Width, turbine.Height, turbine.FrameRate, turbine.Compress, turbine.Protect, turbine.Debug, turbine.FlashVersion, turbine.PDFVersion,
				turbine.PDFPermissions, turbine.PDFUserPassword, turbine.PDFOwnerPassword, turbine.Log, turbine.LogTo });
		Assert.Equal("9", turbine.getVar("media.compress"));
	}

	/// <summary>
	/// Var, Variable, set_Var and getVar are expected to reach the same vars. An unset name reads
	/// as "", the stub's Var fallback.
	/// </summary>
	[Fact]
	public void VariablesAreSharedByEveryForm() {
		turbine.Var["a"] = "1";
		turbine.Variable["b"] = "2";
		turbine.set_Var("c", "3");
		Assert.Equal("1", turbine.Variable["a"]);
		Assert.Equal("2", turbine.getVar("b"));
		Assert.Equal("3", turbine.Var["c"]);
		Assert.Equal("", turbine.getVar("unset"));
	}

	/// <summary>
	/// The stub's LoadVarFile splits at the first =, so b=x=y gives b the value x=y. A nonblank
	/// line with no = fails with code 2, which surfaces as the bad-format exception.
	/// </summary>
	[Fact]
	public void VariablesFileSetsVariables() {
		Assert.True(turbine.LoadVar(Write("a.txt", "a=1\nb=x=y\n")));
		Assert.True(turbine.LoadVars(Write("c.txt", "c=3")));
		Assert.True(turbine.LoadVariableFile(Write("d.txt", "d=4")));
		Assert.Equal("1 x=y 3 4", turbine.getVar("a") + " " + turbine.getVar("b") + " " + turbine.getVar("c") + " " + turbine.getVar("d"));
		Exception error = Assert.Throws<Exception>(() => turbine.LoadVar(Write("bad.txt", "no equals sign")));
		Assert.Equal("Variables file has bad format", error.Message);
	}

	/// <summary>
	/// A Load with a name and an Include under its path each keep their own template, so their
	/// fonts add up. Setting Template replaces the unnamed template, so Times takes Arial's place.
	/// A missing file fails with code 1 and the unclosed &lt;Movie&gt; with code 2, hence the two
	/// messages.
	/// </summary>
	[Fact]
	public void TemplatesAreLoadedAndNameTheirFonts() {
		Assert.True(turbine.Load(Write("a.mml", "<Movie><Text font='Arial'/></Movie>")));
		Assert.True(turbine.Load(Write("b.xml", "<Movie><Text font='Courier'/></Movie>"), "second"));
		Assert.True(turbine.Include(Write("c.mml", "<Movie><Text font='Verdana'/></Movie>")));
		Assert.Equal("Arial,Courier,Verdana", turbine.FontList);
		turbine.Template = Write("d.mml", "<Movie><Text font='Times'/></Movie>");
		Assert.Equal("Times,Courier,Verdana", turbine.FontList);
		Assert.Equal("Could not access media or template", Assert.Throws<Exception>(() => turbine.Load(Path.Combine(folder, "missing.mml"))).Message);
		Assert.Equal("Could not load media or template", Assert.Throws<Exception>(() => turbine.Include(Write("bad.mml", "<Movie>"))).Message);
	}

	/// <summary>
	/// Before any template is loaded, Create reports by returning false while Script throws.
	/// Afterwards Create wraps the tags in an mml element and parses them, so an unclosed
	/// &lt;Text&gt; gives false.
	/// </summary>
	[Fact]
	public void MediaElementsNeedATemplate() {
		Assert.False(turbine.Create("<Text/>"));
		Assert.Throws<Exception>(() => turbine.Script("go()"));
		turbine.Load(Write("a.mml", "<Movie/>"));
		Assert.True(turbine.Create("<Text/><Text/>"));
		Assert.False(turbine.Create("<Text>", "instance"));
		Assert.True(turbine.Script("go()"));
		Assert.True(turbine.InjectData("cities", "table"));
		Assert.True(turbine.InjectData("cities", "table", "id"));
	}

	/// <summary>
	/// Rows 1,2 and 3,4 go in. AddDataSetValue puts 5 in row 1 of a, and AddDataSetColumn adds
	/// column c and fills rows 0 and 1 with x and y. That leaves 3 columns and 2 rows, which read
	/// back as 1, 5, 4 and y.
	/// </summary>
	[Fact]
	public void DataSetsAreMadeByHand() {
		Assert.True(turbine.MakeDataSet("ds", "a,b"));
		Assert.True(turbine.AddDataSetRow("1,2"));
		Assert.True(turbine.AddDataSetRow("3,4"));
		Assert.True(turbine.AddDataSetValue("ds", "a", 1, "5"));
		Assert.True(turbine.AddDataSetColumn("ds", "c", 0, "x,y"));
		Assert.Equal(3, turbine.GetDataSetColumnCount("ds"));
		Assert.Equal(2, turbine.GetDataSetRowCount("ds"));
		Assert.Equal("1 5 4 y", turbine.GetDataSetValue("ds", "a", 0) + " " + turbine.GetDataSetValue("ds", "a", 1) + " " + turbine.GetDataSetValue("ds", "b", 1) + " " + turbine.GetDataSetValue("ds", "c", 1));
		// An empty column list parses as one empty name, which the stub rejects. A three-value row
		// fails against two columns, and the -1 row count of an unknown DataSet becomes the
		// not-found exception.
		Assert.Equal("Columns parameter must be comma-separated", Assert.Throws<Exception>(() => turbine.MakeDataSet("empty", "")).Message);
		Assert.Throws<Exception>(() => turbine.AddDataSetRow("1,2,3"));
		Assert.Equal("DataSet not found", Assert.Throws<Exception>(() => turbine.GetDataSetRowCount("none")).Message);
	}

	/// <summary>
	/// Each of five routes must give a name column with Porto in row 1: XML by file or by string,
	/// and line text by file or by string. The second city has no size element, so its cell stays
	/// DBNull and reads back as "". fromXml2 names only one column.
	/// </summary>
	[Fact]
	public void DataSetsComeFromFilesAndStrings() {
		string xml = "<list><city><name>Lisbon</name><size>5</size></city><city><name>Porto</name></city></list>";
		Assert.True(turbine.LoadDataSet(Write("a.xml", xml), "fromXmlFile", "city", "name,size"));
		Assert.True(turbine.LoadDataSetFile(Write("b.txt", "name,size\nLisbon,5\nPorto,2\n"), "fromFile"));
		Assert.True(turbine.DataSetFromString(xml, "fromXml", "city", "name,size"));
		Assert.True(turbine.XMLDataSetFromString("fromXml2", "city", "name", xml));
		Assert.True(turbine.DataSetFromString("name\nLisbon\nPorto", "fromText"));
		foreach (string name in new string[] { "fromXmlFile", "fromFile", "fromXml", "fromXml2", "fromText" }) {
			Assert.Equal(2, turbine.GetDataSetRowCount(name));
			Assert.Equal("Porto", turbine.GetDataSetValue(name, "name", 1));
		}
		Assert.Equal("", turbine.GetDataSetValue("fromXml", "size", 1));
		Assert.Equal(1, turbine.GetDataSetColumnCount("fromXml2"));
	}

	/// <summary>
	/// The name holding a comma must come back whole. The view keeps sizes below 5, sorted by size:
	/// Braga 1, then Porto 2.
	/// </summary>
	[Fact]
	public void DataSetsComeFromDotNetData() {
		DataTable cities = new DataTable("cities");
		cities.Columns.Add("name");
		cities.Columns.Add("size", typeof(int));
		cities.Rows.Add("Lisbon, Portugal", 5);
		cities.Rows.Add("Porto", 2);
		cities.Rows.Add("Braga", 1);
		DataTable shops = new DataTable("shops");
		shops.Columns.Add("shop");
		shops.Rows.Add("Bakery");
		DataSet data = new DataSet();
		data.Tables.Add(cities);
		data.Tables.Add(shops);
		Assert.True(turbine.DataSetFromDataSet(data));
		Assert.Equal("Lisbon, Portugal", turbine.GetDataSetValue("cities", "name", 0));
		Assert.Equal("Bakery", turbine.GetDataSetValue("shops", "shop", 0));
		Assert.True(turbine.DataSetFromDataTable(cities, "copy"));
		Assert.Equal(3, turbine.GetDataSetRowCount("copy"));
		Assert.True(turbine.DataSetFromDataView(new DataView(cities, "size < 5", "size", DataViewRowState.CurrentRows), "view"));
		Assert.Equal(2, turbine.GetDataSetRowCount("view"));
		Assert.Equal("Braga Porto", turbine.GetDataSetValue("view", "name", 0) + " " + turbine.GetDataSetValue("view", "name", 1));
		DataSet failing = new DataSet();
		failing.Tables.Add("people").Columns.Add("Last, First");
		failing.Tables[0].Rows.Add("Doe, John");
		failing.Tables.Add("pets").Columns.Add("pet");
		failing.Tables[1].Rows.Add("Rex");
		// The result is not asserted; the test only expects pets to be copied whatever becomes of
		// people, whose column name holds a comma.
		turbine.DataSetFromDataSet(failing);
		Assert.Equal("Rex", turbine.GetDataSetValue("pets", "pet", 0));
	}

	/// <summary>
	/// Two, three and four arguments are all accepted. An unknown DataSet fails in the stub with
	/// code 1, which surfaces as DataSet not found.
	/// </summary>
	[Fact]
	public void PublishingNeedsKnownDataSets() {
		turbine.MakeDataSet("ds", "a");
		Assert.True(turbine.PublishVar("a,b"));
		Assert.True(turbine.PublishVar("c", "xml", "vars"));
		Assert.True(turbine.PublishVar("d", "xml", "vars", "instance"));
		Assert.True(turbine.PublishDataSet("ds"));
		Assert.True(turbine.PublishDataSet("ds", "xml", "rows"));
		Assert.True(turbine.PublishDataSet("ds", "xml", "rows", "instance"));
		Assert.Equal("DataSet not found", Assert.Throws<Exception>(() => turbine.PublishDataSet("none")).Message);
	}

	/// <summary>
	/// The stub's CheckLicense returns 0, so hasLicense is false and each generating call returns
	/// false or null before anything renders, GenerateHTMLFirst included for this MSIE agent. The
	/// flush then sends only headers: no body, and the response's default text/html.
	/// </summary>
	[Fact]
	public void GeneratingStopsAtTheLicence() {
		Request request = InRequest("Mozilla/4.0 (compatible; MSIE 6.0)");
		turbine.Load(Write("a.mml", "<Movie/>"));
		string file = Path.Combine(folder, "media.swf");
		Assert.False(turbine.GenerateToFile(file));
		Assert.False(turbine.GenerateToFile(file, "pdf"));
		Assert.False(File.Exists(file));
		Assert.False(turbine.Generate());
		Assert.False(turbine.GenerateFlash());
		Assert.False(turbine.GeneratePDF());
		Assert.False(turbine.GenerateHTMLFirst());
		Assert.Null(turbine.GenerateToMemory());
		Assert.Null(turbine.GenerateToMemory("pdf"));
		HttpContext.Current.Response.Flush();
		Assert.Equal(0, request.body.Length);
		Assert.Equal("text/html", request.headers["Content-Type"]);
	}

	/// <summary>
	/// CacheMedia needs an expires that DateTime.TryParse can read, so soon fails with code 2.
	/// Cache returns false outside a request. Inside one it marks the copy, but Generate stops at
	/// the licence, so Render never stores the copy and ServeCached finds nothing.
	/// </summary>
	[Fact]
	public void CachingChecksExpiresAndServesNothingUnrendered() {
		Assert.True(turbine.CacheMedia("/page.aspx", "Sun, 13 Dec 2037 20:00:00 GMT"));
		Assert.True(turbine.CacheMovie("/page.aspx", "Sun, 13 Dec 2037 20:00:00 GMT", "pdf"));
		Assert.Equal("The expires parameter has bad format", Assert.Throws<Exception>(() => turbine.CacheMedia("/page.aspx", "soon")).Message);
		Assert.False(turbine.Cache("Sun, 13 Dec 2037 20:00:00 GMT"));
		InRequest("Mozilla/5.0");
		Assert.False(turbine.Cache("Sun, 13 Dec 2037 20:00:00 GMT", "pdf"));
		Assert.False(turbine.ServeCached("/page.aspx", "pdf"));
	}

	/// <summary>
	/// The contype agent sets m_isIESkipRequest, so IEOptimize answers with a zero-length body and
	/// the PDF Content-Type. An MSIE agent is no probe, so IEOptimize returns false and the type
	/// stays text/html.
	/// </summary>
	[Fact]
	public void IEOptimizeAnswersTheContentTypeProbe() {
		Request request = InRequest("contype");
		Assert.True(turbine.IEOptimize("pdf"));
		HttpContext.Current.Response.Flush();
		Assert.Equal("application/pdf", request.headers["Content-Type"]);
		Assert.Equal("0", request.headers["Content-length"]);
		Assert.Equal(0, request.body.Length);

		request = InRequest("Mozilla/4.0 (compatible; MSIE 6.0)");
		Assert.False(turbine.IEOptimize("pdf"));
		HttpContext.Current.Response.Flush();
		Assert.Equal("text/html", request.headers["Content-Type"]);
	}

	/// <summary>
	/// ShowFrame() and ShowFrame(0) are expected to add 2 frames between them, and ShowFrame(3)
	/// adds three more, for 5. The stub's ShowFrame also moves Frame to that total. Reset clears
	/// only what is published, while SystemReset swaps in a new instance, which drops the frames
	/// and vars.
	/// </summary>
	[Fact]
	public void FramesAreShownAndReset() {
		Assert.True(turbine.ShowFrame());
		Assert.True(turbine.ShowFrame(0));
		Assert.True(turbine.ShowFrame(3));
		Assert.Equal(5, turbine.NumFrames);
		Assert.Equal(5, turbine.Frame);
		turbine.Frame = 2;
		Assert.Equal(2, turbine.Frame);
		Assert.True(turbine.Reset());
		Assert.Equal(5, turbine.NumFrames);
		turbine.Var["a"] = "1";
		Assert.True(turbine.SystemReset());
		Assert.Equal(0, turbine.NumFrames);
		Assert.Equal("", turbine.getVar("a"));
	}

	/// <summary>
	/// A second Dispose must not throw, and Load afterwards is expected to return false.
	/// </summary>
	[Fact]
	public void ReleaseTwiceIsHarmless() {
		turbine.Dispose();
		turbine.Dispose();
		Assert.False(turbine.Load(Write("a.mml", "<Movie/>")));
		Turbine7 other = new Turbine7();
		other.fx();
		Assert.Null(other.getVar("a"));
	}
}
