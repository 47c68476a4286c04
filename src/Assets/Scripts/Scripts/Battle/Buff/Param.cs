/*
 * Turns a buff script into an ordered list of DetailScript entries that callers enumerate. A
 * script is a set of entries separated by '&'. Each entry is a name followed by ':'-separated
 * arguments. Decipher maps the name to a ScriptType, a ComHitType category and a support flag,
 * then hands the remaining arguments to DetailScript. Entries keep script order, each duplicate
 * becomes its own entry, and names the switch does not know are dropped without error.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace BattleScript
{
    /// <summary>
    /// Implements both the generic and non-generic enumerable interfaces so callers can foreach
    /// directly over the parsed entries.
    /// </summary>
    public class Param : IEnumerable, IEnumerable<DetailScript>
    {
        /// <summary>
        /// Filled by Decipher during construction and not changed afterwards by this class; its
        /// order is the order of the entries in the script.
        /// </summary>
        List<DetailScript> details = new List<DetailScript>();

        /// <summary>
        /// Takes entries that are already separated. An empty element still reaches the switch with
        /// an empty name, falls to the default case and adds nothing.
        /// </summary>
        public Param(string[] scripts)
        {
            Decipher(scripts);
        }

        /// <summary>
        /// Splits on '&amp;' and drops empty pieces, so "attack:100&amp;&amp;heal:50" yields the
        /// two entries "attack:100" and "heal:50". A null script throws at the Split call.
        /// </summary>
        public Param(string script)
        {
            Decipher(script.Split(new char[] { '&' }, StringSplitOptions.RemoveEmptyEntries));
        }

        /// <summary>
        /// The non-generic enumerator forwards to the generic one, so both walk the same list.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public IEnumerator<DetailScript> GetEnumerator()
        {
            return this.details.GetEnumerator();
        }

        /// <summary>
        /// Each entry is parsed on its own, so an entry with an unknown name is skipped without
        /// stopping the entries after it.
        /// </summary>
        void Decipher(string[] scripts)
        {
            foreach (var script in scripts)
            {
                // Splitting on ':' keeps empty pieces, so "heal::5" gives the arguments "" and "5"
                // and argument positions stay as written. The queue lets the name come off the
                // front and leaves the arguments in order for DetailScript.
                var args = new Queue<string>(script.Split(new char[] { ':' }));
                var name = args.Dequeue();
                // Null marks an unrecognized name; an entry is kept only when a case sets a type.
                ScriptType? type = null;
                // Separates entries for the owner's side from those for the opposing side;
                // FieldBuff uses this flag to choose which units an entry applies to.
                bool support = false;
                // Groups without a ComHitType in their case keep None, including the resistances,
                // counters, scapegoats, rise, riseup and chain entries.
                ComHitType hit = ComHitType.None;

                // Underscores are removed and case is folded before matching, so "Atk_Up", "ATKUP"
                // and "atkup" all select AtkUp. The underscore still matters afterwards, because
                // the unnormalized name is tested for it when the entry is built.
                switch (name.Replace("_", string.Empty).ToLower())
                {
                    // Direct attacks are not support, while heals and the three strengthening
                    // kinds are.
                    case "attack": type = ScriptType.Attack; hit = ComHitType.Damage; break;
                    case "absattack": type = ScriptType.AbsAttack; hit = ComHitType.SpecialDamage; break;
                    case "fixattack": type = ScriptType.FixAttack; hit = ComHitType.Damage; break;
                    case "heal": type = ScriptType.Heal; hit = ComHitType.Heal; support = true; break;
                    case "chakraheal": type = ScriptType.ChakraHeal; hit = ComHitType.Heal; support = true; break;
                    case "atkup": type = ScriptType.AtkUp; hit = ComHitType.Strengthen; support = true; break;
                    case "protect": type = ScriptType.Protect; hit = ComHitType.Strengthen; support = true; break;
                    case "barrier": type = ScriptType.Barrier; hit = ComHitType.Strengthen; support = true; break;

                    // Bad statuses on the opposing side: support stays false and the hit category
                    // is BadStatus.
                    case "atkdown": type = ScriptType.AtkDown; hit = ComHitType.BadStatus; break;
                    case "slip": type = ScriptType.Slip; hit = ComHitType.BadStatus; break;
                    case "healbind": type = ScriptType.HealBind; hit = ComHitType.BadStatus; break;
                    case "bind": type = ScriptType.Bind; hit = ComHitType.BadStatus; break;
                    case "sharebind": type = ScriptType.ShareBind; hit = ComHitType.BadStatus; break;
                    case "skillbind": type = ScriptType.SkillBind; hit = ComHitType.BadStatus; break;
                    case "changebind": type = ScriptType.ChangeBind; hit = ComHitType.BadStatus; break;
                    case "chakrabind": type = ScriptType.ChakraBind; hit = ComHitType.BadStatus; break;

                    // Dispels split by what they clear. The first four, which clear strengthening,
                    // are not support. The rest, which clear bad statuses, are support.
                    case "atkupreset": type = ScriptType.AtkUpReset; hit = ComHitType.Dispel; break;
                    case "protectreset": type = ScriptType.ProtectReset; hit = ComHitType.Dispel; break;
                    case "barrierreset": type = ScriptType.BarrierReset; hit = ComHitType.Dispel; break;
                    case "allupreset": type = ScriptType.AllUpReset; hit = ComHitType.Dispel; break;
                    case "atkdownreset": type = ScriptType.AtkDownReset; hit = ComHitType.Dispel; support = true; break;
                    case "slipreset": type = ScriptType.SlipReset; hit = ComHitType.Dispel; support = true; break;
                    case "healbindreset": type = ScriptType.HealBindReset; hit = ComHitType.Dispel; support = true; break;
                    case "bindreset": type = ScriptType.BindReset; hit = ComHitType.Dispel; support = true; break;
                    case "skillbindreset": type = ScriptType.SkillBindReset; hit = ComHitType.Dispel; support = true; break;
                    case "changebindreset": type = ScriptType.ChangeBindReset; hit = ComHitType.Dispel; support = true; break;
                    case "chakrabindreset": type = ScriptType.ChakraBindReset; hit = ComHitType.Dispel; support = true; break;
                    case "alldownreset": type = ScriptType.AllDownReset; hit = ComHitType.Dispel; support = true; break;

                    // Attacks that also carry a bad status use BadAttack and are not support.
                    case "atkdownattack": type = ScriptType.AtkDownAttack; hit = ComHitType.BadAttack; break;
                    case "slipattack": type = ScriptType.SlipAttack; hit = ComHitType.BadAttack; break;
                    case "healbindattack": type = ScriptType.HealBindAttack; hit = ComHitType.BadAttack; break;
                    case "bindattack": type = ScriptType.BindAttack; hit = ComHitType.BadAttack; break;
                    case "skillbindattack": type = ScriptType.SkillBindAttack; hit = ComHitType.BadAttack; break;
                    case "changebindattack": type = ScriptType.ChangeBindAttack; hit = ComHitType.BadAttack; break;
                    case "chakrabindattack": type = ScriptType.ChakraBindAttack; hit = ComHitType.BadAttack; break;

                    // Resistances to each bad status are support and have no hit category.
                    case "resatkdown": type = ScriptType.ResAtkDown; support = true; break;
                    case "resslip": type = ScriptType.ResSlip; support = true; break;
                    case "reshealbind": type = ScriptType.ResHealBind; support = true; break;
                    case "resbind": type = ScriptType.ResBind; support = true; break;
                    case "resskillbind": type = ScriptType.ResSkillBind; support = true; break;
                    case "reschangebind": type = ScriptType.ResChangeBind; support = true; break;
                    case "reschakrabind": type = ScriptType.ResChakraBind; support = true; break;

                    // AttackCounter and ScapeGoat are not support, while their Sensor forms are.
                    // ProtectSensorAttack is the only entry in this group with a hit category.
                    case "attackcounter": type = ScriptType.AttackCounter; break;
                    case "scapegoat": type = ScriptType.ScapeGoat; break;
                    case "attackcountersensor": type = ScriptType.AttackCounterSensor; support = true; break;
                    case "scapegoatsensor": type = ScriptType.ScapeGoatSensor; support = true; break;
                    case "protectsensor": type = ScriptType.ProtectSensor; support = true; break;
                    case "protectsensorattack": type = ScriptType.ProtectSensorAttack; hit = ComHitType.Damage; break;

                    // Rise entries are support and Fall entries are not; none of them set a hit
                    // category.
                    case "atkrise": type = ScriptType.AtkRise; support = true; break;
                    case "criticalrise": type = ScriptType.CriticalRise; support = true; break;
                    case "atkfall": type = ScriptType.AtkFall; break;
                    case "criticalfall": type = ScriptType.CriticalFall; break;
                    case "hprise": type = ScriptType.HpRise; support = true; break;
                    case "chakrarise": type = ScriptType.ChakraRise; support = true; break;
                    case "startupchakra": type = ScriptType.StartUpChakra; support = true; break;
                    case "relief": type = ScriptType.Relief; support = true; break;
                    case "attrrelief": type = ScriptType.AttrRelief; support = true; break;

                    // Killer entries are support yet carry the Killer hit category, unlike the
                    // other support groups that follow.
                    case "atkdownkiller": type = ScriptType.AtkDownKiller; hit = ComHitType.Killer; support = true; break;
                    case "slipkiller": type = ScriptType.SlipKiller; hit = ComHitType.Killer; support = true; break;
                    case "healbindkiller": type = ScriptType.HealBindKiller; hit = ComHitType.Killer; support = true; break;
                    case "bindkiller": type = ScriptType.BindKiller; hit = ComHitType.Killer; support = true; break;
                    case "skillbindkiller": type = ScriptType.SkillBindKiller; hit = ComHitType.Killer; support = true; break;
                    case "changebindkiller": type = ScriptType.ChangeBindKiller; hit = ComHitType.Killer; support = true; break;
                    case "chakrabindkiller": type = ScriptType.ChakraBindKiller; hit = ComHitType.Killer; support = true; break;
                    case "debuffkiller": type = ScriptType.DebuffKiller; hit = ComHitType.Killer; support = true; break;

                    // The remaining passive boosts are all support with no hit category.
                    case "atkdownriseup": type = ScriptType.AtkDownRiseUp; support = true; break;
                    case "slipriseup": type = ScriptType.SlipRiseUp; support = true; break;
                    case "healbindriseup": type = ScriptType.HealBindRiseUp; support = true; break;
                    case "bindriseup": type = ScriptType.BindRiseUp; support = true; break;
                    case "skillbindriseup": type = ScriptType.SkillBindRiseUp; support = true; break;
                    case "absorption": type = ScriptType.Absorption; support = true; break;
                    case "nextmapheal": type = ScriptType.NextMapHeal; support = true; break;
                    case "nextmapchakra": type = ScriptType.NextMapChakra; support = true; break;
                    case "nextmapdispel": type = ScriptType.NextMapDispel; support = true; break;
                    case "attrabs": type = ScriptType.AttrAbs; support = true; break;
                    case "attrcounter": type = ScriptType.AttrCounter; support = true; break;
                    case "noattrattack": type = ScriptType.NoAttrAttack; support = true; break;
                    case "barrierpass": type = ScriptType.BarrierPass; support = true; break;
                    case "barrierbreak": type = ScriptType.BarrierBreak; support = true; break;

                    // Chain entries are support even when named after a bad status, such as
                    // chainslip.
                    case "chainatkup": type = ScriptType.ChainAtkUp; support = true; break;
                    case "chaincritical": type = ScriptType.ChainCritical; support = true; break;
                    case "chainheal": type = ScriptType.ChainHeal; support = true; break;
                    case "chainchakraheal": type = ScriptType.ChainChakraHeal; support = true; break;
                    case "chainabsorption": type = ScriptType.ChainAbsorption; support = true; break;
                    case "chainnoattrattack": type = ScriptType.ChainNoAttrAttack; support = true; break;
                    case "chainatkdown": type = ScriptType.ChainAtkDown; support = true; break;
                    case "chainslip": type = ScriptType.ChainSlip; support = true; break;
                    case "chainhealbind": type = ScriptType.ChainHealBind; support = true; break;
                    case "chainbind": type = ScriptType.ChainBind; support = true; break;
                    case "chainskillbind": type = ScriptType.ChainSkillBind; support = true; break;
                    case "chainchangebind": type = ScriptType.ChainChangeBind; support = true; break;
                    case "chainchakrabind": type = ScriptType.ChainChakraBind; support = true; break;

                    // An unknown name leaves type null, so the entry is dropped below.
                    default: break;
                }

                // Worked example: "Atk_Up:20" becomes AtkUp with Strengthen, support true,
                // arguments ["20"] and true for the underscore test. "atkup:20" differs only in
                // that last value.
                if (type.HasValue)
                    this.details.Add(new DetailScript(args.ToArray(), hit, type.Value, support, name.Contains("_")));
            }
        }
    }
}
