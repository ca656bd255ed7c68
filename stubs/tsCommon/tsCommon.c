/* Stand-in for the host program's native tsCommon library, which can't be had here.
   It reports no default report font: the spec is left as it is and 0 is returned, so the
   caller's own fallback font applies. */
int xpf_font_ts_default(void *font_spec)
{
    (void)font_spec;
    return 0;
}
