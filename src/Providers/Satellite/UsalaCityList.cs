/*
 * Loads usals.txt once, in the constructor, and groups each valid line's city under its country in
 * file order. Countries and cities are found by exact name, and the first match wins.
 */
using System.Collections.Generic;
using System.Linq;

namespace Providers.Satellite
{
	/// <summary>Cities with their coordinates (thousandths of a degree), for USALS positioners.
	/// Read from usals.txt in the program folder: "country;city;latitude;longitude" lines.</summary>
	public class UsalaCityList
	{
		public class City
		{
			public string Name;
			public int Latitide1000;
			public int Longitude1000;
		}
		public class Country
		{
			public string Name;
			public List<City> Cities = new List<City>();
			public City FindCity(string name) { return Cities.FirstOrDefault(c => c.Name == name); }
		}

		public List<Country> Countries = new List<Country>();

		public UsalaCityList()
		{
			var f = Tools.MyFolders.GetApplicationPath().OpenFileInfo("usals.txt");
			if (!f.IsExists()) return;
			foreach (var l in f.ReadAllLines(null))
			{
				var p = l.Split(';');
				int la, lo;
				// Lines with fewer than four fields or non-integer coordinates are skipped; e.g.
				// "A;B;51500;-120" gives latitude 51.5 and longitude -0.12 degrees.
				if (p.Length < 4 || !int.TryParse(p[2], out la) || !int.TryParse(p[3], out lo)) continue;
				var c = FindCountry(p[0]);
				// A country is created on its first line.
				if (c == null) Countries.Add(c = new Country { Name = p[0] });
				c.Cities.Add(new City { Name = p[1], Latitide1000 = la, Longitude1000 = lo });
			}
		}

		public Country FindCountry(string name) { return Countries.FirstOrDefault(c => c.Name == name); }
	}
}
