namespace TELTATRO.AlignMdiEditorApi
{
    public class Resources {
        
        public Resources() {
        }
    }
}
