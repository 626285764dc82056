using System;
using System.Collections.Generic;
using System.IO;

namespace ElmeVex.Customizations
{
    /// <summary>
    /// Класс задает порядок обработки позиций сканирования
    /// </summary>
    class PositionsPriority
    {
        /// <summary>
        /// Список приоритетов позиций
        /// </summary>
        List<int> _Prioritys = null;

        /// <summary>
        /// Функция сортировки. Приоритет определяется индексом в массиве _Prioritys
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        int MyCustomSort(Providers.Provider a,Providers.Provider b)
        {

            // Positions not listed in the file, and providers that are not satellite tuners, get
            // index -1 and so sort after every listed position.
            Providers.SatelliteTunerProvider sa = a as Providers.SatelliteTunerProvider;
            Providers.SatelliteTunerProvider sb = b as Providers.SatelliteTunerProvider;

            int ia = _Prioritys.IndexOf(sa == null ? -1 : sa.SatPosition);
            int ib = _Prioritys.IndexOf(sb == null ? -1 : sb.SatPosition);

            // Reversed difference sorts a higher index first, so the last entry in the file is
            // processed first. Example: file "19;13" puts 13 before 19.
            return ib - ia;
        }

        /// <summary>
        /// Сортировка позиций. Задает порядок обработки позиций
        /// </summary>
        /// <param name="scanPoints"></param>
        void CustomSortPositions(List<Providers.Provider> scanPoints)
        {
            // Any failure reading or parsing the file leaves the list in its current order.
            try
            {
            _Prioritys = new List<int>();

                string fp = Tools.MyFolders.GetApplicationPath().OpenFileInfo("PositionsPriority.txt").GetLongFileName();

            if (System.IO.File.Exists(fp))
            {
                // Entries are separated by semicolons; pieces that do not parse as integers are
                // dropped, and a duplicate keeps its first index.
                string[] s = System.IO.File.ReadAllText(fp).Split(new char[] { ';' });
                foreach (var str in s)
                {

                    int val;

                    if (int.TryParse(str, out val))
                    {
                        _Prioritys.Add(val);
                    }
                }

                if (_Prioritys == null) return;


                // List.Sort is not stable, so positions sharing an index may change their relative
                // order.
                scanPoints.Sort(MyCustomSort);
            }
        }catch{}
}

        /// <summary>
        /// Сортировка позиций. Задает порядок обработки позиций
        /// </summary>
        /// <param name="scanPoints"></param>
        public static void SortPositions(List<Providers.Provider> scanPoints)
        {
            // In NDI mode the priority file is ignored and the order is left as given.
            if (Customization._m.CustomMode != Customization.ECusotmMode.NDI)
            {
                PositionsPriority o = new PositionsPriority();
                o.CustomSortPositions(scanPoints);
        }
        }

    }
}
