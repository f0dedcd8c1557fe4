/*
 * Builds the dwarf game's scene around one DwarfGame component. It sets the eight colours, then
 * makes seven dwarfs, each with eyes, three garment renderers and a particle effect wrapped in a
 * ParticleSystemEvent. It then adds a replay button, a camera and silent clips. The voice clips
 * start with "et", then hold three clips per colour, in colour order and garment order.
 */
using System.Collections.Generic;
using EduUtils.Events;
using UnityEngine;

/// <summary>
/// The find-the-dwarf scene: seven dwarfs with eyes, three garments and a good effect, eight
/// named colours, a replay button, and a voice clip for every colour and garment.
/// </summary>
public static class DwarfGameScene
{
    public static void Build()
    {
        DwarfGame game = Host.obj("DwarfGame", null, 0, 0).AddComponent<DwarfGame>();
        game.predefColors = new[]
        {
            new DwarfGame.DwarfColor(1, 0, 0, "red"), new DwarfGame.DwarfColor(0, 1, 0, "green"),
            new DwarfGame.DwarfColor(0, 0, 1, "blue"), new DwarfGame.DwarfColor(1, 1, 0, "yellow"),
            new DwarfGame.DwarfColor(1, 1, 1, "white"), new DwarfGame.DwarfColor(0, 0, 0, "black"),
            new DwarfGame.DwarfColor(1, 0.5f, 0, "orange"), new DwarfGame.DwarfColor(0.5f, 0, 0.5f, "purple"),
        };
        game.dwarfs = new Dwarf[7];
        for (int i = 0; i < 7; i++)
        {
            // The seven dwarfs stand 2 apart: i * 2 - 6 gives x = -6, -4, ... 6, so the row is
            // centred on 0.
            GameObject body = Host.obj("dwarf" + (i + 1), null, i * 2 - 6, 0);
            Dwarf dwarf = body.AddComponent<Dwarf>();
            dwarf.eyes = Host.obj("eyes", body, i * 2 - 6, 1);
            for (int t = 0; t < 3; t++)
            {
                // Garment t is named from its lower-cased ElementType, so t = 1 gives "pants" at y
                // -0.5. Index t matches Dwarf.elements, which is indexed by ElementType.
                dwarf.elements[t] = Host.obj(((Dwarf.ElementType)t).ToString().ToLower(), body, i * 2 - 6, -t * 0.5f).AddComponent<SpriteRenderer>();
            }
            GameObject effect = Host.obj("effect", body, i * 2 - 6, 0);
            ParticleSystem particles = effect.AddComponent<ParticleSystem>();
            // The effect does not start with the scene, so ParticleSystemEvent raises nothing
            // until the effect is played and then stops.
            particles.playOnAwake = false;
            dwarf.goodEffect = effect.AddComponent<ParticleSystemEvent>();
            game.dwarfs[i] = dwarf;
        }
        game.replayBtn = Host.obj("replay", null, 0, -4);
        Host.obj("camera", null, 0, 0).AddComponent<Camera>();

        game.bg = Host.clip("bg", 30);
        game.goodFX = Host.clip("good", 1);
        game.badFX = Host.clip("bad", 0.5f);
        // Voice index 0 is "et". Colour c and garment t sit at 1 + c * 3 + t, named with the
        // enum's upper-case name; "green_PANTS" lands at 1 + 1 * 3 + 1 = 5.
        List<AudioClip> voice = new List<AudioClip> { Host.clip("et", 0.4f) };
        foreach (DwarfGame.DwarfColor color in game.predefColors)
        {
            for (int t = 0; t < 3; t++)
            {
                voice.Add(Host.clip(color.name + "_" + (Dwarf.ElementType)t, 1));
            }
        }
        game.allS = voice.ToArray();
    }
}
