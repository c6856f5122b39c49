using System;
using System.Text;
using DataAccessLayer;
using DataEntityLayer;
using Rawy = DataAccessLayer.Rawy;

namespace Example
{
    /// <summary>Prints a narrator's details, teachers and students: mono Example.exe RawyID</summary>
    static class Program
    {
        static void Main(string[] args)
        {
            Console.OutputEncoding = new UTF8Encoding(false);
            DS_Main.RawyRow Narrator = Rawy.DAL_RawyDetails(int.Parse(args[0]));
            if (Narrator == null)
            {
                Console.WriteLine("No narrator has the ID " + args[0]);
                return;
            }
            Console.WriteLine($"{Narrator.ID}: {Narrator["Name"]} ({Narrator["Shohra"]}), {Narrator["RawyWasfRotba"]}, {Narrator["Tabka"]}");
            var Teachers = new DS_Main.RawyDataTable();
            Rawy.DAL_Shyookh(Narrator.ID, Teachers);
            Print("Teachers", Teachers);
            var Students = new DS_Main.RawyDataTable();
            Rawy.DAL_Talameez(Narrator.ID, Students);
            Print("Students", Students);
        }

        static void Print(string Title, DS_Main.RawyDataTable Table)
        {
            Console.WriteLine(Title + ":");
            foreach (DS_Main.RawyRow Row in Table) Console.WriteLine($"  {Row.ID}: {Row["Name"]} ({Row["Shohra"]})");
        }
    }
}
