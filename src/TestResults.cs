/*
 * Plain data holder for one report: seven test settings, eleven colour measurement values and two
 * timestamps, all kept as strings. Each public property reads and writes exactly one private field
 * with no checks or conversion, so null and empty values pass through unchanged.
 */
namespace CHROMAMETER
{
    /// <summary>
    /// All values stay as the raw text from the log; the callers parse them only to format Y and to
    /// place the chart dot.
    /// No constructor is declared, so every field starts as null until it is set.
    /// </summary>
    public class TestResults
    {
        //参数设置
        private string productmodel;
        private string testdevice;
        /// <summary>
        /// Spelled tsetPerson, matching the TsetPerson configuration key used by both settings
        /// windows.
        /// </summary>
        private string tsetPerson;
        private string testInstitution;
        private string temperature;
        private string humidity;
        private string manufacturer;
        //颜色测量值
        private string xtristimulus;
        /// <summary>
        /// Together with xtristimulus and zvalue, this backs the upper-case Xvalue, Yvalue and
        /// Zvalue properties; the doubled-letter fields below back the lower-case x, y, u and v
        /// properties.
        /// </summary>
        private string ytristimulus;
        private string zvalue;
        private string xxvalue;
        private string yyvalue;
        private string uuvalue;
        private string vvvalue;
        /// <summary>
        /// tvalue, phivalue, pevalue and lambdavalue back Tvalue, PHIvalue, Pevalue and Lambdavalue
        /// respectively.
        /// </summary>
        private string tvalue;
        private string phivalue;
        private string pevalue;
        private string lambdavalue;

        private string testdatetime;//测试时间
        private string realdatetime;//处理时间
        public string Productmodel
        {
            get
            {
                return productmodel;
            }
            set
            {
                productmodel= value;
            }
        }
        public string Testdevice
        {
            get 
            {
                return testdevice;
            }
            set
            {
                testdevice = value;
            }
        }

        public string TsetPerson
        {
            get
            {
                return tsetPerson;
            }
            set
            {
                tsetPerson = value;
            }
        }

        public string TestInstitution
        {
            get
            {
                return testInstitution;
            }
            set
            {
                testInstitution = value;
            }
        }

        public string Temperature
        {
            get
            {
                return temperature;
            }
            set
            {
                temperature = value;
            }
        }

        public string Humidity
        {
            get
            {
                return humidity;
            }
            set
            {
                humidity = value;
            }
        }

        public string Manufacturer
        {
            get
            {
                return manufacturer;
            }
            set
            {
                manufacturer = value;
            }
        }

        /// <summary>
        /// Xvalue maps to xtristimulus, not to a field sharing its name.
        /// </summary>
        public string Xvalue
        {
            get 
            {
                return xtristimulus;
            }
            set 
            {
                xtristimulus = value;
            }
        }

        public string Yvalue
        {
            get
            {
                return ytristimulus;
            }
            set
            {
                ytristimulus = value;
            }
        }

        public string Zvalue
        {
            get
            {
                return zvalue;
            }
            set
            {
                zvalue = value;
            }
        }

        /// <summary>
        /// Differs from Xvalue only in case; C# treats them as separate properties, backed by
        /// xxvalue and xtristimulus respectively.
        /// </summary>
        public string xvalue
        {
            get
            {
                return xxvalue;
            }
            set
            {
                xxvalue = value;
            }
        }

        public string yvalue
        {
            get
            {
                return yyvalue;
            }
            set
            {
                yyvalue = value;
            }
        }

        /// <summary>
        /// uvalue and vvalue follow the lower-case naming of xvalue and yvalue and are backed by
        /// uuvalue and vvvalue.
        /// </summary>
        public string uvalue
        {
            get
            {
                return uuvalue;
            }
            set
            {
                 uuvalue=value;
            }
        }

        public string vvalue
        {
            get
            {
                return vvvalue;
            }
            set
            {
                 vvvalue=value;
            }
        }

        public string Tvalue
        {
            get
            {
                return tvalue;
            }
            set
            {
                tvalue=value;
            }
        }

        public string PHIvalue
        {
            get
            {
                return phivalue;
            }
            set
            {
                phivalue=value;
            }
        }

        public string Pevalue
        {
            get
            {
                return pevalue;
            }
            set
            {
                pevalue=value;
            }
        }

        public string Lambdavalue
        {
            get
            {
                return lambdavalue;
            }
            set
            {
                lambdavalue=value;
            }
        }

        /// <summary>
        /// Timestamps are stored as strings, so whatever date format a caller supplies is kept
        /// exactly as given.
        /// </summary>
        public string Testdatetime
        {
            get
            {
                return testdatetime;
            }
            set
            {
                testdatetime=value;
            }
        }

        //处理时间
        public string Realdatetime
        {
            // Same pass-through accessors as Testdatetime; nothing in this class links the two
            // timestamps.
            get
            {
                return realdatetime;
            }
            set
            {
                realdatetime=value;
            }
        }


    }
}
