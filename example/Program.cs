/*
 * Walks one Turbine7 through a whole use: it loads a template, sets two vars, copies in a two-row
 * DataTable, publishes both vars and that DataSet, sets the width and adds frames. It then prints
 * what comes back, including whether the media could be written to a file, and disposes the
 * component.
 */
using System;
using System.Data;
using Turbine;

// Makes media the way a caller of Turbine7 would, and prints what it reads back.
class Program {
	static void Main() {
		Turbine7 turbine = new Turbine7();
		turbine.Load("template.mml");
		turbine.Var["name"] = "World";
		turbine.Var["greeting"] = "Hello";

		DataTable cities = new DataTable("cities");
		cities.Columns.Add("city");
		cities.Columns.Add("population");
		cities.Rows.Add("Lisbon", "545923");
		cities.Rows.Add("Porto", "231962");
		turbine.DataSetFromDataTable(cities);

		turbine.PublishVar("name,greeting");
		turbine.PublishDataSet("cities");
		turbine.Width = 300;
		turbine.ShowFrame(2);

		Console.WriteLine("name: " + turbine.Var["name"] + ", greeting: " + turbine.Var["greeting"]);
		Console.WriteLine("cities: " + turbine.GetDataSetColumnCount("cities") + " columns, " + turbine.GetDataSetRowCount("cities") + " rows");
		// Rows count from 0, so row 1 is Porto's.
		Console.WriteLine("cities row 1 city: " + turbine.GetDataSetValue("cities", "city", 1));
		Console.WriteLine("Width: " + turbine.Width);
		Console.WriteLine("NumFrames: " + turbine.NumFrames);
		Console.WriteLine("Info: " + turbine.Info);
		Console.WriteLine("GenerateToFile: " + turbine.GenerateToFile("media.swf"));
		turbine.Dispose();
	}
}
