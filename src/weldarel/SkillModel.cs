/*
 * Holds one skill's id, name and icon from the data file.
 */
namespace weldarel
{
    public class SkillModel
    {
        public int id;
        public string skillName;
        public string icon;
    }
}
