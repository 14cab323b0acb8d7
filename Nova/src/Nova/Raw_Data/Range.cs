/*
 * Holds a lower and upper float bound. Only constructors or subclasses can set them.
 */
namespace Nova.Raw_Data {
    public class Range {
        public float Upper {
            get;
            protected set;
        }
        public float Lower {
            get;
            protected set;
        }

        public Range(float Lower, float Upper) {
            this.Lower = Lower;
            this.Upper = Upper;
        }
    }
}
