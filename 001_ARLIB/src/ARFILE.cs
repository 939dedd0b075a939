using System;

namespace ARLIB
{
    public class ARFILE
    {
        public static string AR_OutputTextFile(string filepath, bool csv, bool txt)
        {
            throw new NotImplementedException();
        }
    }
}
