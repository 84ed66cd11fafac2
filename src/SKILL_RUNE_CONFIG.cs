/*
 * Reads a profession, a branch and three normal attacks, then four Skills, each holding four
 * RuneSkill entries of six Int32 skill ids. Each level delegates to its own loader, for 101
 * four-byte values or 404 bytes.
 */
using System.IO;

public class SKILL_RUNE_CONFIG : DATA_CONFIG
{
   public uint profession;
   public uint branch;
   
   public int normal_attack1;
   public int normal_attack2;
   public int normal_attack3;
   
   public SKILL_RUNE_CONFIG.Skills[] skills = new SKILL_RUNE_CONFIG.Skills[4];

   public SKILL_RUNE_CONFIG()
   {
   }

   public override void load_data(BinaryReader br)
   {
      this.profession = br.ReadUInt32();
      this.branch = br.ReadUInt32();

      normal_attack1 = br.ReadInt32();
      normal_attack2 = br.ReadInt32();
      normal_attack3 = br.ReadInt32();
      
      // New Skills and RuneSkill objects are made on every load, filling the arrays' initially
      // null slots.
      for (int index = 0; index < skills.Length; index++)
      {
         this.skills[index] = new SKILL_RUNE_CONFIG.Skills();
         this.skills[index].Load_data(br);
      }
   }
   public class Skills
   {
      public SKILL_RUNE_CONFIG.Skills.RuneSkill[] runeSkill = new SKILL_RUNE_CONFIG.Skills.RuneSkill[4];
      
      public Skills()
      {
      }

      public void Load_data(BinaryReader br)
      {
         for (int index = 0; index < runeSkill.Length; index++)
         {
            this.runeSkill[index] = new SKILL_RUNE_CONFIG.Skills.RuneSkill();
            runeSkill[index].load_data(br);
         }
      }
      public class RuneSkill
      {
         /// <summary>
         /// Six ids per rune skill, read in index order.
         /// </summary>
         public int[] skill_id = new int[6]; 
         
         public RuneSkill()
         {
         }

         public void load_data(BinaryReader br)
         {
            for (int k = 0; k < skill_id.Length; ++k)
            {
               skill_id[k] = br.ReadInt32();
            }
         }
      }
   }
}
